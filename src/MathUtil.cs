/*
 * Collects numeric helpers: degree and radian factors, time and length unit scaling by 1000, a
 * tolerance comparison, and 2D point geometry. The geometry methods build on DoublePoint's
 * operators, so results keep the input point's subclass and mixing subclasses throws. Every
 * rotation funnels into RotateImpl, and the overloads with an origin shift to (0,0), rotate and
 * shift back.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class MathUtil
    {
        /// <summary>
        /// Default tolerance for Equals; Angle passes the same value explicitly and DoublePoint
        /// relies on this default.
        /// </summary>
        const double DELTA_EQUALITY = 1e-8;

        public static double ConvertDegreeToRadian(double angle)
        {
            // The factor is π/180, so 180 degrees gives π.
            return angle * 0.01745329251994329576924;
        }

        public static double ConvertRadianToDegree(double angle)
        {
            return angle * 57.295779513082320876798;
        }

        public static double CalculateDistance(DoublePoint p1, DoublePoint p2)
        {
            // The subtraction requires both points to share a subclass.
            DoublePoint delta = p1 - p2;
            return Math.Sqrt(Math.Pow(delta.X, 2.0) + Math.Pow(delta.Y, 2.0));
        }

        public static DoublePoint CalculateCenter(DoublePoint p1, DoublePoint p2)
        {
            return (p1 + p2) / 2.0;
        }

        public static double ConvertUnitSecToMilli(double value)
        {
            return value * 1000.0;
        }

        public static double ConvertUnitMilliToSec(double value)
        {
            return value / 1000.0;
        }

        public static double ConvertUnitMilliToMicro(double value)
        {
            return value * 1000.0;
        }

        public static double ConvertUnitMicroToMilli(double value)
        {
            return value / 1000.0;
        }

        /// <summary>
        /// 점을 Scale(1/scale), Translation(Translation*scale), Rotation(,Angle, Origin) 변환
        /// </summary>
        public static DoublePoint TranslateRotateScale(DoublePoint point, Angle angle, DoublePoint origin, double scale, DoublePoint translation)
        {
            // Because rotation is linear, this equals rotating point·scale + translation about
            // origin·scale: point (1,0), translation (2,0), scale 2, 90° and origin (0,0) give
            // (2,0), then (0,2), then (0,4).
            return Rotate(point + translation / scale, angle, origin) * scale;
        }

        public static DoublePoint TranslateRotateScale(DoublePoint point, Angle angle, double scale, DoublePoint translation)
        {
            return Rotate(point + translation / scale, angle) * scale;
        }

        public static DoublePoint RotateTranslateScale(DoublePoint point, Angle angle, DoublePoint origin, double scale, DoublePoint translation)
        {
            // Rotates about origin first, then moves and scales, so the result is Rotate(point,
            // angle, origin)·scale + translation.
            return (Rotate(point, angle, origin) + translation / scale) * scale;
        }

        public static DoublePoint ScaleRotate(DoublePoint point, Angle angle, double scaleX, double scaleY)
        {
            // The default transform has zero offsets, so this only stretches each axis before
            // rotating about (0,0).
            return Rotate(DoublePoint.Transform(point, new TransformScaleTranslation() { ScaleX = scaleX, ScaleY = scaleY }), angle);
        }

        public static List<DoublePoint> RotatePoints(List<DoublePoint> points, Angle angle, DoublePoint thetaOrigin)
        {
            List<DoublePoint> rotatedPoints = new List<DoublePoint>();

            foreach (DoublePoint point in points)
            {
                rotatedPoints.Add(Rotate(point, angle, thetaOrigin));
            }

            return rotatedPoints;
        }

        public static DoublePoint Rotate(DoublePoint point, Angle angle, DoublePoint origin)
        {
            // Shifts origin to (0,0), rotates and shifts back; point and origin must be the same
            // subclass.
            return RotateImpl(point - origin, angle) + origin;
        }

        public static DoublePoint Rotate(DoublePoint point, Angle angle)
        {
            return RotateImpl(point, angle);
        }

        public static DoublePoint RotateFlip(DoublePoint point, Angle angle, eFlipY flipY)
        {
            DoublePoint tempPointAtAngle = RotateImpl(point, angle);
            // Scales Y by the integer value of flipY after rotating about (0,0).
            tempPointAtAngle.Y *= (int)flipY;

            return tempPointAtAngle;
        }

        private static DoublePoint RotateImpl(DoublePoint point, Angle angle)
        {
            double Tcos = Math.Cos(angle.Radian);
            double Tsin = Math.Sin(angle.Radian);

            // Cloning keeps the subclass; the matrix rotates counter-clockwise in a Y-up frame, so
            // (1,0) at 90° becomes about (0,1).
            DoublePoint retPoint = point.Clone();

            retPoint.X = point.X * Tcos - point.Y * Tsin;
            retPoint.Y = point.X * Tsin + point.Y * Tcos;

            return retPoint;
        }

        public static Angle GetLineAngle(DoublePoint p1, DoublePoint p2)
        {
            DoublePoint subtractPoint = p2 - p1;
            // Gives the direction from p1 to p2 in (-180°, 180°]: p1 (0,0) and p2 (0,1) give 90°.
            return Angle.CreateWithRadian(Math.Atan2(subtractPoint.Y, subtractPoint.X));
        }

        public static bool Equals(double d1, double d2, double deltaEquality = DELTA_EQUALITY)
        {
            // The bound is inclusive, so a difference exactly equal to the tolerance counts as
            // equal.
            if (Math.Abs(d1 - d2) > deltaEquality)
                return false;

            return true;
        }
    }

}
