namespace VisionCommon
{
    /// <summary>
    /// A segment from Start to End.
    /// </summary>
    public class Line<T> where T : DoublePoint
    {
        public T Start { get; set; }
        public T End { get; set; }

        public Line(T start, T end)
        {
            this.Start = start;
            this.End = end;
        }

        public double Length => MathUtil.CalculateDistance(Start, End);

        /// <summary>
        /// H when the angle lies within 45 degrees of the X axis (either way), V otherwise.
        /// </summary>
        public static eLineDirection GetLineDirection(Angle angle)
        {
            double degree = System.Math.Abs(Angle.NormalizeAngle(angle).Degree);
            return (degree <= 45.0 || degree >= 135.0) ? eLineDirection.H : eLineDirection.V;
        }

        public eLineDirection GetLineDirection()
        {
            return GetLineDirection(MathUtil.GetLineAngle(Start, End));
        }
    }
}
