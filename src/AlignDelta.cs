/*
 * Represents an alignment correction as a translation point (X, Y) plus an Angle. Callers can add,
 * subtract and negate corrections, compare them, print them in millimetres or micrometres, and
 * turn them into a device Position. Every constructor path clones the incoming point and angle, so
 * a delta built by a constructor never shares its parts with the values it came from.
 */
using System;

namespace VisionCommon
{
    public class AlignDelta : ICloneable
    {
        private const string STRING_FORMAT = "dX : {0} [mm]\ndY : {1} [mm]\ndT : {2}";
        private const string STRING_FORMAT_UM = "dX : {0} [um]\ndY : {1} [um]\ndT : {2}";
        /// <summary>
        /// F3 prints three decimals, so an X of 1.23456 shows as 1.235 in ToString.
        /// </summary>
        private const string STRING_SPECIFIER = "F3";

        /// <summary>
        /// Public field: X and Y read and write through it, and assigning it directly skips the
        /// cloning the constructors do.
        /// </summary>
        public DoublePoint Translation;
        private Angle mAngle;

        public double X
        {
            get => Translation.X;
            set => Translation.X = value;
        }

        public double Y
        {
            get => Translation.Y;
            set => Translation.Y = value;
        }

        public Angle T
        {
            get => mAngle;
            set => mAngle = value;
        }

        public AlignDelta()
        {
            Translation = new StaticPoint();
            mAngle = Angle.CreateWithDegree(0.0);
        }

        public AlignDelta(DoublePoint point, Angle angle)
        {
            Translation = point.Clone();
            mAngle = angle.Clone() as Angle;
        }

        /// <summary>
        /// Goes through the two-argument constructor, so the source's point and angle are cloned
        /// rather than shared.
        /// </summary>
        public AlignDelta(AlignDelta alignDelta) : this(alignDelta.Translation, alignDelta.T)
        {
        }

        public override bool Equals(object obj)
        {
            if (!(obj is AlignDelta compare))
            {
                return false;
            }

            // A null or non-AlignDelta argument fails the pattern test above and gives false; X
            // and Y are compared with MathUtil.Equals, while the angle uses Angle.Equals.
            return MathUtil.Equals(X, compare.X) && MathUtil.Equals(Y, compare.Y) && T.Equals(compare.T);
        }

        public static AlignDelta operator +(AlignDelta ad1, AlignDelta ad2)
        {
            // The result passes through the cloning constructor, so the returned delta is
            // independent of both operands.
            return new AlignDelta(ad1.Translation + ad2.Translation, ad1.T + ad2.T);
        }

        public static AlignDelta operator -(AlignDelta ad1, AlignDelta ad2)
        {
            return new AlignDelta(ad1.Translation - ad2.Translation, ad1.T - ad2.T);
        }

        public static AlignDelta operator -(AlignDelta alignDelta)
        {
            return new AlignDelta(-alignDelta.Translation, -alignDelta.T);
        }

        public override string ToString()
        {
            return string.Format(STRING_FORMAT, ToStringX(), ToStringY(), ToStringT());
        }
        
        public string ToStringX()
        {
            return X.ToString(STRING_SPECIFIER);
        }

        public string ToStringY()
        {
            return Y.ToString(STRING_SPECIFIER);
        }

        public string ToStringT()
        {
            return T.ToStringOnlyDeg();
        }

        public string ToStringUm()
        {
            // The translation is converted from millimetres by MathUtil and given one decimal
            // (F1), so 12.34 prints as 12.3; the angle text is the same as in ToString.
            return string.Format(STRING_FORMAT_UM, MathUtil.ConvertUnitMilliToMicro(Translation.X).ToString("F1"), MathUtil.ConvertUnitMilliToMicro(Translation.Y).ToString("F1"), ToStringT());
        }

        public object Clone()
        {
            return new AlignDelta(this.Translation.Clone(), mAngle.Clone() as Angle);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals whatever comparison MathUtil.Equals
            // makes, at the cost of putting every delta in one hash bucket.
            return 0;
        }

        public bool IsValid()
        {
            // Only the translation is checked, so a NaN angle still counts as valid.
            if (double.IsNaN(X) == true || double.IsNaN(Y) == true)
            {
                return false;
            }

            return true;
        }

        public Aurora.Api.Devices.Position ToPosition()
        {
            // Z is always 0, and T is passed in degrees.
            return new Aurora.Api.Devices.Position
            {
                X = this.X,
                Y = this.Y,
                T = this.T.Degree,
                Z = 0.0
            };
        }
    }
}
