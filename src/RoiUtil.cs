/*
 * Builds the default search region, centred on the image and smaller by FindRoiMargin in each
 * dimension: 1000×800 gives 950×750 at (500, 400).
 */
using Aurora.Api.DataType;

namespace VisionCommon
{
    public class RoiUtil
    {
        public const int FindRoiMargin = 50;
        public static ROI GetDefaultFindRoi(ImageSize imageSize)
        {
            return new ROI(new ImagePoint(imageSize.Width * 0.5, imageSize.Height * 0.5),
                           imageSize.Width - FindRoiMargin, imageSize.Height - FindRoiMargin, eRoiIdx.Roi0, eColor.Cyan);
        }
    }
}
