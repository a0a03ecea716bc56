/*
 * Adds width, height and radius to a model-finder result, whose constructor clones the offset and
 * sets the score.
 */
using Aurora.Api.DataType;

namespace VisionCommon
{
    public class ShapeModelFinderResult : ModelFinderResult
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Radius { get; set; }

        public ShapeModelFinderResult(ImagePoint position, ImagePoint offset, Angle angle, double score, double width, double height, double radius) 
            : base(position, offset, angle, score)
        {
            Width = width;
            Height = height;
            Radius = radius;
        }
    }
}
