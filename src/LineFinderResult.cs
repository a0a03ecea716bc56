/*
 * Models a line as A*x + B*y + C = 0, plus a line-finder result that carries one such equation
 * along with its search region, contrast, strength and context. LineEquation can be built from
 * coefficients or from two points. GetX and GetY solve it for one coordinate.
 */
using System;
using System.Runtime.CompilerServices;

namespace VisionCommon
{
    public class LineEquation : ICloneable
    {
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }

        public LineEquation(double a, double b, double c)
        {
            A = a;
            B = b;
            C = c;
        }

        /// <summary>
        /// Produces slope-intercept form y = A*x + C with B = -1. Equal x or equal y values are
        /// nudged by 1e-6, which keeps A finite and nonzero. Example: (0,1) and (2,5) give A = 2
        /// and C = 1, so GetY(3) = 7.
        /// </summary>
        public LineEquation(double x1, double y1, double x2, double y2)
        {
            if (x1 == x2)
                x2 += 0.000001;
            if (y1 == y2)
                y2 += 0.000001;

            A = (y2 - y1) / (x2 - x1);
            B = -1;
            C = -1 * A * x1 + y1;
        }

        /// <summary>
        /// This solves A*x + B*y + C = 0 for x; it gives infinity or NaN when A is zero, as it is
        /// for the all-zero line from LineFinderResult's default constructor.
        /// </summary>
        public double GetX(double y)
        {
            return ((B * y) + C) * -1 / A;
        }

        /// <summary>
        /// Two-point lines always have B = -1, so this stays finite for them.
        /// </summary>
        public double GetY(double x)
        {
            return ((A * x) + C) * -1 / B;
        }

        public object Clone()
        {
            return new LineEquation(A, B, C);
        }
    }

    public class LineFinderResult : BaseResult
    {
        public LineEquation LineEquation { get; set; }
        public object ContextId { get; set; }
        public ROI FindRoi { get; set; }
        public eFoundStatus Status { get; set; }
        public double Contrast { get; set; }
        public double Strength { get; set; }

        public LineFinderResult()
        {
            LineEquation = new LineEquation(0, 0, 0);
            ContextId = null;
        }

        /// <summary>
        /// The equation is stored by reference, so changes made later through the caller's object
        /// show up here.
        /// </summary>
        public LineFinderResult(ImagePoint position, Angle angle, LineEquation lineEquation, object contextId)
            : base(position, angle)
        {
            LineEquation = lineEquation;
            ContextId = contextId;
        }

        /// <summary>
        /// FindRoi is stored by reference, not cloned, and Status is not set, so it keeps its enum
        /// default.
        /// </summary>
        public LineFinderResult(ImagePoint position, Angle angle, LineEquation lineEquation, ROI roiDetail, double contrast, double strength, object contextId)
            : base(position, angle)
        {
            LineEquation = lineEquation;
            FindRoi = roiDetail;
            Contrast = contrast;
            Strength = strength;
            ContextId = contextId;
        }
    }
}
