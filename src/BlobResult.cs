/*
 * Adds an offset and an area to the common result, with a default angle; a null offset is allowed
 * and leaves Offset null.
 */
namespace VisionCommon
{
    public class BlobResult : BaseResult
    {
        public ImagePoint Offset { get; set; }
        public double Area { get; set; }

        public BlobResult(ImagePoint position, ImagePoint offset, double area)
            : base(position, new Angle())
        {
            Offset = offset?.Clone() as ImagePoint;
            Area = area;
        }
    }
}
