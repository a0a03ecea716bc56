/*
 * Describes a crosshair in image coordinates as an origin, a rotation angle and a half-length.
 * Each line property is rebuilt on every read: the origin is offset by Length along one axis in
 * both directions, and both ends are rotated about the origin by Angle. Changes to Origin, Angle
 * or Length therefore show up on the next read.
 */
using System;

namespace VisionCommon
{
    public class Cross : ICloneable
    {
        /// <summary>
        /// This is the half-length used when none is given, so a default line spans 100 units.
        /// </summary>
        private const int DEFAULT_LENGTH = 50;

        public ImagePoint Origin { get; set; }

        public Angle Angle { get; set; }

        public double Length { get; set; }

        public Line<ImagePoint> VerticalLine
        {
            get
            {
                // The offset is along X, so at zero angle this line runs horizontally; origin
                // (100, 100) with Length 50 gives (50, 100) to (150, 100).
                ImagePoint vector = new ImagePoint(Length, 0);
                DoublePoint stPt = Origin - vector;
                DoublePoint edPt = Origin + vector;

                return new Line<ImagePoint>(
                        MathUtil.Rotate(stPt, Angle, Origin) as ImagePoint,
                        MathUtil.Rotate(edPt, Angle, Origin) as ImagePoint
                        );
            }
        }

        public Line<ImagePoint> HorizontalLine
        {
            get
            {
                // The offset is along Y, so at zero angle this line runs from (x, y - Length) to
                // (x, y + Length).
                ImagePoint vector = new ImagePoint(0, Length);
                DoublePoint stPt = Origin - vector;
                DoublePoint edPt = Origin + vector;

                return new Line<ImagePoint>(
                        MathUtil.Rotate(stPt, Angle, Origin) as ImagePoint,
                        MathUtil.Rotate(edPt, Angle, Origin) as ImagePoint
                        );
            }
        }

        public Cross(ImagePoint origin)
            : this(origin, new Angle(), DEFAULT_LENGTH)
        {
        }

        public Cross(ImagePoint origin, double length)
            : this(origin, new Angle(), length)
        {
        }

        public Cross(ImagePoint origin, Angle angle)
            : this(origin, angle, DEFAULT_LENGTH)
        {
        }

        public Cross(ImagePoint origin, Angle angle, double length)
        {
            this.Origin = origin;
            this.Angle = angle;
            this.Length = length;
        }

        public override bool Equals(object obj) => Equals(obj as Cross);

        public bool Equals(Cross cross)
        {
            if (ReferenceEquals(cross, null))
                return false;

            if (ReferenceEquals(this, cross))
                return true;

            // Length is compared exactly as a double, so the smallest rounding difference makes
            // two crosses unequal.
            return this.Origin.Equals(cross.Origin)
                && this.Angle.Equals(cross.Angle)
                && this.Length == cross.Length;
        }

        public override int GetHashCode() => Origin.GetHashCode() ^ Angle.GetHashCode() ^ Length.GetHashCode();

        public object Clone()
        {
            // Origin and Angle are cloned so the copy does not share them with this cross.
            return new Cross(this.Origin.Clone() as ImagePoint, this.Angle.Clone() as Angle, this.Length);
        }
    }
}
