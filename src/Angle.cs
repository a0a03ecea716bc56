/*
 * Holds a planar angle as a degree value and a radian value kept in step: each property setter
 * stores its own value and recomputes the other through MathUtil. Factory methods and the
 * arithmetic operators work in degrees and pass results through CreateWithDegree, which wraps only
 * values beyond ±360. NormalizeAngle and DenormalizeAngle remap to a signed or non-negative range,
 * and equality compares degrees within a tolerance.
 */
using PropertyTools.DataAnnotations;
using System;
using System.ComponentModel;

namespace VisionCommon
{
    public class Angle : ICloneable
    {
        /// <summary>
        /// Both fields describe the same angle, and only the two property setters write them, so
        /// whichever property is set last decides both fields.
        /// </summary>
        private double mRadian;
        private double mDegree;

        [System.ComponentModel.Browsable(false)]

        public double Radian
        {
            get { return mRadian; }
            set
            {
                mRadian = value;
                mDegree = MathUtil.ConvertRadianToDegree(value);
            }
        }

        [PropertyTools.DataAnnotations.DisplayName("Deg")]
        public double Degree
        {
            get { return mDegree; }
            set
            {
                mDegree = value;
                mRadian = MathUtil.ConvertDegreeToRadian(value);
            }
        }

        public Angle()
        {
            Radian = 0;
            Degree = 0;
        }

        public static Angle CreateWithRadian(double radian)
        {
            return new Angle() { Radian = radian };
        }

        public static Angle CreateWithDegree(double degree)
        {
            Angle retAngle = new Angle();

            // % keeps the sign and runs only outside [-360, 360], so 725 becomes 5, -725 becomes
            // -5, and 360 or -360 stay as given.
            if (degree > 360.0 || degree < -360.0)
                retAngle.Degree = degree % 360;
            else
                retAngle.Degree = degree;

            return retAngle;
        }

        // unary operator overloading functions

        public static Angle operator +(Angle a)
        {
            // Returns the same instance, not a copy, so changes to the result also change the
            // operand.
            return a;
        }

        public static Angle operator +(Angle a1, Angle a2)
        {
            // Sums pass through CreateWithDegree, so 300 + 100 gives 40, but 300 + 60 stays 360.
            return CreateWithDegree(a1.Degree + a2.Degree);
        }

        public static Angle operator -(Angle a)
        {
            return CreateWithDegree(-a.Degree);
        }

        public static Angle operator -(Angle a1, Angle a2)
        {
            return CreateWithDegree(a1.Degree - a2.Degree);
        }

        public static Angle operator *(Angle a1, double b)
        {
            return CreateWithDegree(a1.Degree * b);
        }

        public static bool operator >(Angle a1, Angle a2)
        {
            // Compares raw degrees with no wrapping, so 350 is greater than 10 and -10 is less
            // than 350.
            return a1.Degree > a2.Degree;
        }

        public static bool operator <(Angle a1, Angle a2)
        {
            return a1.Degree < a2.Degree;
        }

        /// <summary>
        /// 각도를 [-180, 180) 범위에 맞춰 정규화 한다
        /// </summary>
        public static Angle NormalizeAngle(Angle angle)
        {
            // % keeps the sign, so degree starts in (-360, 360), and one shift of 360 lands it in
            // [-180, 180): 190 gives -170, -190 gives 170 and 180 gives -180.
            double degree = angle.Degree % 360;
            if (degree < -180.0)
            {
                degree += 360.0;
            }
            else if (degree >= 180.0)
            {
                degree -= 360.0;
            }

            return Angle.CreateWithDegree(degree);
        }

        public static Angle DenormalizeAngle(Angle angle)
        {
            // No modulo runs first: -90 becomes 270, while 400 passes unchanged and is then
            // wrapped to 40 by CreateWithDegree.
            double degree = angle.Degree;
            if (degree < 0.0)
            {
                degree += 360.0;
            }

            return Angle.CreateWithDegree(degree);
        }

        public static Angle GetSignedNormalizeAngle(double acos, double asin)
        {
            // acos is taken as radians and used as the magnitude, and asin only supplies the sign;
            // a zero asin counts as negative, so acos π with asin 0 gives -π.
            return Angle.CreateWithRadian(asin > 0.0 ? acos : acos * -1.0);
        }

        // override object.Equals
        public override bool Equals(object obj)
        {
            Angle angle = obj as Angle;
            // Equality within 1e-8 degrees; 0 and 360 are not equal. A non-Angle or null argument
            // is not equal.
            return angle != null && MathUtil.Equals(Degree, angle.Degree, 1e-8);
        }

        public override string ToString()
        {
            return string.Format("Angle : {0} [deg], {1} [rad]", Degree.ToString("F4"), Radian.ToString("F4"));
        }

        public string ToStringOnlyDeg()
        {
            return string.Format("{0} [deg]", Degree.ToString("F4"));
        }

        // ICloneable
        public object Clone()
        {
            // The copy goes through CreateWithDegree, so a clone of an angle holding 725 degrees
            // holds 5 degrees.
            return CreateWithDegree(Degree);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
