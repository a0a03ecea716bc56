/*
 * Thin wrappers over three native geometry routines in VisionCore.dll that take lines as their A,
 * B and C coefficients. They compute the intersection of two lines, a point derived from a point
 * on the first line and both lines, and the distance from a point to a line. Managed points are
 * packed into PointData before each call, and results are unpacked into the caller's point types.
 */
using Aurora.Api;
using System;
using System.Runtime.InteropServices;

namespace VisionCommon
{
    public static class NativePattern
    {
        private static Logger _Logger = new Logger("NativePattern");
        private const string FILE_NAME_VISION_DLL = "VisionCore.dll";

        /// <summary>
        /// The library is loaded on the first call. A missing DLL or entry point surfaces from that
        /// call as DllNotFoundException or EntryPointNotFoundException.
        /// </summary>
        [DllImport(FILE_NAME_VISION_DLL)]
        private static extern PointData IntersectionPoint(double line1A, double line1B, double line1C,
                                                        double line2A, double line2B, double line2C);
        [DllImport(FILE_NAME_VISION_DLL)]
        private static extern PointData VerticalIntersectionPoint(PointData line1Point,
                                                                double line1A, double line1B, double line1C,
                                                                double line2A, double line2B, double line2C);
        [DllImport(FILE_NAME_VISION_DLL)]
        private static extern double DistancePointToLine(PointData point, double lineA, double lineB, double lineC);

        public static T GetIntersectionPoint<T>(LineEquation le1, LineEquation le2) where T : DoublePoint
        {
            PointData res = IntersectionPoint(le1.A, le1.B, le1.C, le2.A, le2.B, le2.C);
            // T must have a public constructor taking the two coordinates, or Activator throws
            // MissingMethodException.
            return (T)Activator.CreateInstance(typeof(T), new object[] { res.X, res.Y });
        }

        public static ImagePoint GetVerticalIntersectionPoint(ImagePoint le1Point, LineEquation le1, LineEquation le2)
        {
            PointData ptData = new PointData() { X = le1Point.X, Y = le1Point.Y };
            PointData res = VerticalIntersectionPoint(ptData, le1.A, le1.B, le1.C, le2.A, le2.B, le2.C);
            return new ImagePoint(res.X, res.Y);
        }

        public static double GetDistancePointToLine(ImagePoint point, LineEquation le)
        {
            PointData ptData = new PointData() { X = point.X, Y = point.Y };
            return DistancePointToLine(ptData, le.A, le.B, le.C);
        }
    }
}
