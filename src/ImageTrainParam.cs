/*
 * Training data for image-based tools: an untyped image, a region created up front and two origin
 * crosses that start null.
 */
namespace VisionCommon
{
    public abstract class ImageTrainParam : ITrainParam
    {
        public object TrainImage { get; set; }

        public ROI TrainRoi { get; set; } = new ROI();
        public Cross TrainOrigin { get; set; }
        public Cross TrainOriginInModel { get; set; }
    }
}
