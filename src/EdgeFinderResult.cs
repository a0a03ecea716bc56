/*
 * Stores three line coefficients as plain numbers next to the common position and angle, rather
 * than as a LineEquation object.
 */
namespace VisionCommon
{
    public class EdgeFinderResult : BaseResult
    {
        public double LineA { get; set; }
        public double LineB { get; set; }
        public double LineC { get; set; }

        public EdgeFinderResult(ImagePoint position, Angle angle, double lineA, double lineB, double lineC)
            : base(position, angle)
        {
            LineA = lineA;
            LineB = lineB;
            LineC = lineC;
        }
    }
}
