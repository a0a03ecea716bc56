/*
 * Stand-in for the maker's native VisionCore library: the line geometry that NativePattern
 * calls through P/Invoke. Lines are given as A*x + B*y + C = 0.
 * Built into libVisionCore.so beside the assemblies (see README).
 */
#include <math.h>

typedef struct PointData
{
    double X;
    double Y;
} PointData;

/* The point where the two lines meet; NaN coordinates when they are parallel. */
PointData IntersectionPoint(double line1A, double line1B, double line1C,
                            double line2A, double line2B, double line2C)
{
    PointData res;
    double det = line1A * line2B - line2A * line1B;
    if (det == 0.0)
    {
        res.X = NAN;
        res.Y = NAN;
        return res;
    }
    res.X = (line1B * line2C - line2B * line1C) / det;
    res.Y = (line2A * line1C - line1A * line2C) / det;
    return res;
}

/* The point where the perpendicular to line 1 through line1Point meets line 2. */
PointData VerticalIntersectionPoint(PointData line1Point,
                                    double line1A, double line1B, double line1C,
                                    double line2A, double line2B, double line2C)
{
    (void)line1C;
    /* The perpendicular has direction (A1, B1), so its normal is (B1, -A1). */
    double perpA = line1B;
    double perpB = -line1A;
    double perpC = -(perpA * line1Point.X + perpB * line1Point.Y);
    return IntersectionPoint(perpA, perpB, perpC, line2A, line2B, line2C);
}

/* The distance from the point to the line. */
double DistancePointToLine(PointData point, double lineA, double lineB, double lineC)
{
    return fabs(lineA * point.X + lineB * point.Y + lineC) / sqrt(lineA * lineA + lineB * lineB);
}
