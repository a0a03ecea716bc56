/*
 * Adds a cloned offset and a score to the common position and angle; offset must be non-null
 * because it is cloned.
 */
namespace VisionCommon
{
    public class PatternMatchingResult : BaseResult
    {
        public ImagePoint Offset { get; set; }
        public double Score { get; set; }

        public PatternMatchingResult(ImagePoint position, ImagePoint offset, Angle angle, double score)
            : base(position, angle)
        {
            Offset = offset.Clone() as ImagePoint;
            Score = score;
        }
    }
}
