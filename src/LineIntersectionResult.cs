/*
 * Holds an intersection position with a default angle, a cloned offset that must be non-null, and
 * the two line pattern results kept by reference.
 */
namespace VisionCommon
{
    public class LineIntersectionResult : BaseResult
    {
        public ImagePoint Offset { get; set; }
        public PatternResult Line1PatternResult { get; set; }
        public PatternResult Line2PatternResult { get; set; }

        public LineIntersectionResult(ImagePoint position, ImagePoint offset, PatternResult line1PatternResult, PatternResult line2PatternResult)
            : base(position, new Angle())
        {
            Offset = offset.Clone() as ImagePoint;
            Line1PatternResult = line1PatternResult;
            Line2PatternResult = line2PatternResult;
        }
    }
}
