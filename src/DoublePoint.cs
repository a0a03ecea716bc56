/*
 * Models 2D points whose concrete subclass marks the coordinate space they belong to; the
 * subclasses differ only in their ToString prefix and precision. Every arithmetic operator builds
 * its result by reflection on the operand's runtime type, so a sum of two ImagePoints is again an
 * ImagePoint. Adding or subtracting two points and the list centroid throw
 * PointTypeMismatchException when runtime types differ. TransformScaleTranslation supplies a
 * per-axis scale plus offset that fits one rectangle into another at a fixed aspect ratio, and
 * Transform applies it.
 */
using System;
using PropertyTools.DataAnnotations;
using System.Collections.Generic;

namespace VisionCommon
{
    /// <summary>
    /// Raised by point operations that combine two points of different runtime types; the message
    /// names both types.
    /// </summary>
    public class PointTypeMismatchException : Exception
    {
        public PointTypeMismatchException(DoublePoint p1, DoublePoint p2) : base(CreateMessage(p1, p2)) { }

        private static string CreateMessage(DoublePoint p1, DoublePoint p2)
        {
            return string.Format("Point Type mismatch : p1({0}), p2({1})", p1.GetType().ToString(), p2.GetType().ToString());
        }
    }

    public abstract class DoublePoint
    {
        /// <summary>
        /// Set by each subclass in SetToStringFormat and read by ToString as the composite format
        /// and the numeric format for X and Y.
        /// </summary>
        protected string _StringFormat;
        protected string _StringSpecifier;

        /// <summary>
        /// Called from the base constructor before any subclass constructor body runs, so overrides
        /// may only assign constants or other values that need no subclass initialisation.
        /// </summary>
        protected abstract void SetToStringFormat();

        [Converter(typeof(CoordUnitValueConverter))]
        public double X { get; set; }

        [Converter(typeof(CoordUnitValueConverter))]
        public double Y { get; set; }

        public DoublePoint() : this(0, 0) { }

        public DoublePoint(double x, double y)
        {
            X = x;
            Y = y;

            SetToStringFormat();
        }

        public DoublePoint(DoublePoint p) : this(p.X, p.Y) { }

        public DoublePoint Clone()
        {
            return Create(this);
        }

        static DoublePoint Create(Type type, double x, double y)
        {
            // Needs a public constructor taking two doubles on the runtime type; each subclass
            // here declares one, and a subclass without it makes GetConstructor return null and
            // the Invoke call throw.
            return (DoublePoint)type.GetConstructor(new Type[] { typeof(double), typeof(double) }).Invoke(new object[] { x, y });
        }

        static DoublePoint Create(DoublePoint p)
        {
            // Needs a public constructor taking a DoublePoint on the runtime type; Clone and unary
            // + go through here and so return a new object of the same subclass.
            return (DoublePoint)p.GetType().GetConstructor(new Type[] { typeof(DoublePoint) }).Invoke(new object[] { p });
        }

        public static DoublePoint operator +(DoublePoint p)
        {
            // Unlike Angle's unary +, this returns a fresh copy.
            return Create(p);
        }

        public static DoublePoint operator +(DoublePoint p1, DoublePoint p2)
        {
            if (p1.GetType() != p2.GetType())
                throw new PointTypeMismatchException(p1, p2);

            return Create(p1.GetType(), p1.X + p2.X, p1.Y + p2.Y);
        }

        public static DoublePoint operator -(DoublePoint p)
        {
            // Negation and scaling take a single point, so no type check is needed and the result
            // keeps the operand's type.
            return Create(p.GetType(), -p.X, -p.Y);
        }
        
        public static DoublePoint operator -(DoublePoint p1, DoublePoint p2)
        {
            if (p1.GetType() != p2.GetType())
                throw new PointTypeMismatchException(p1, p2);

            return Create(p1.GetType(), p1.X - p2.X, p1.Y - p2.Y);
        }
        
        public static DoublePoint operator *(DoublePoint p, double s)
        {
            return Create(p.GetType(), p.X * s, p.Y * s);
        }
        
        public static DoublePoint operator /(DoublePoint p, double s)
        {
            // A zero divisor gives infinite or NaN coordinates, as double division does, rather
            // than an exception.
            return Create(p.GetType(), p.X / s, p.Y / s);
        }
        
        public static bool operator ==(DoublePoint p1, DoublePoint p2)
        {
            // Points of different types are never equal here, even at the same coordinates;
            // otherwise each coordinate must match within MathUtil's default 1e-8.
            if (p1.GetType() != p2.GetType())
                return false;

            return MathUtil.Equals(p1.X, p2.X) && MathUtil.Equals(p1.Y, p2.Y);
        }

        public static bool operator !=(DoublePoint p1, DoublePoint p2)
        {
            if (p1.GetType() != p2.GetType())
                return true;

            return ((MathUtil.Equals(p1.X, p2.X) == false) || (MathUtil.Equals(p1.Y, p2.Y) == false));
        }

        public static DoublePoint GetCentroid(DoublePoint p1, DoublePoint p2)
        {
            // Unlike the list overload, this one does not compare types and returns a point of
            // p1's type.
            return Create(p1.GetType(), (p1.X + p2.X) * 0.5, (p1.Y + p2.Y) * 0.5);
        }

        public static DoublePoint GetCentroid(List<DoublePoint> points)
        {
            // All points must share the first point's type; an empty list skips this loop and then
            // throws when points[0] is read below.
            for (int i = 1; i < points.Count; i++)
            {
                if (points[0].GetType() != points[i].GetType())
                    throw new PointTypeMismatchException(points[0], points[i]);
            }

            double sumPointX = 0;
            double sumPointY = 0;

            foreach (DoublePoint point in points)
            {
                sumPointX += point.X;
                sumPointY += point.Y;
            }

            // A plain arithmetic mean: (0,0), (2,0) and (1,3) give (1,1).
            return Create(points[0].GetType(), sumPointX / points.Count, sumPointY / points.Count);
        }

        public static DoublePoint Transform(DoublePoint p1, TransformScaleTranslation transform)
        {
            // Scales each axis about (0,0), then shifts: with ScaleX 2 and TranslationX 50, X = 10
            // becomes 70.
            return Create(p1.GetType(), p1.X * transform.ScaleX + transform.TranslationX, p1.Y * transform.ScaleY + transform.TranslationY);
        }

        // override object.Equals
        public override bool Equals(object p)
        {
            DoublePoint target = p as DoublePoint;

            // Null, non-point and other-subclass arguments compare unequal; the tolerance is the
            // same 1e-8 used by ==.
            if (ReferenceEquals(target, null) || this.GetType() != target.GetType())
                return false;

            return MathUtil.Equals(this.X, target.X) && MathUtil.Equals(this.Y, target.Y);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(_StringFormat, X.ToString(_StringSpecifier), Y.ToString(_StringSpecifier));
        }

    }

    public class ImagePoint : DoublePoint
    {
        const string STRING_FORMAT = "I({0}, {1})";
        /// <summary>
        /// Image points print with two decimals, e.g. I(1.50, 2.00); the other two kinds below use
        /// four.
        /// </summary>
        const string STRING_SPECIFIER = "F2";

        public ImagePoint() { }

        public ImagePoint(double x, double y) : base(x, y) { }

        /// <summary>
        /// Accepts a point of any subclass, so this re-tags coordinates into this space; the
        /// reflective copy in DoublePoint also calls it.
        /// </summary>
        public ImagePoint(DoublePoint p) : this(p.X, p.Y) { }

        protected override void SetToStringFormat()
        {
            _StringFormat = STRING_FORMAT;
            _StringSpecifier = STRING_SPECIFIER;
        }
    }

    public class StaticPoint : DoublePoint
    {
        const string STRING_FORMAT = "S({0}, {1})";
        const string STRING_SPECIFIER = "F4";

        public StaticPoint() { }

        public StaticPoint(double x, double y) : base(x, y) { }

        public StaticPoint(DoublePoint p) : this(p.X, p.Y) { }

        protected override void SetToStringFormat()
        {
            _StringFormat = STRING_FORMAT;
            _StringSpecifier = STRING_SPECIFIER;
        }
    }

    public class MotionPoint : DoublePoint
    {
        const string STRING_FORMAT = "M({0}, {1})";
        const string STRING_SPECIFIER = "F4";

        public MotionPoint() { }

        public MotionPoint(double x, double y) : base(x, y) { }

        public MotionPoint(DoublePoint p) : this(p.X, p.Y) { }

        protected override void SetToStringFormat()
        {
            _StringFormat = STRING_FORMAT;
            _StringSpecifier = STRING_SPECIFIER;
        }
    }

    /// <summary>
    /// A scale-then-translate mapping; the default instance is the identity, with scales of 1 and
    /// zero offsets.
    /// </summary>
    public class TransformScaleTranslation
    {
        public double TranslationX { get; set; }

        public double TranslationY { get; set; }

        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;

        public TransformScaleTranslation() { }

        public TransformScaleTranslation(double sourceWidth, double sourceHeight, double targetWidth, double targetHeight)
        {
            // A zero source width or height gives an infinite scale on that axis.
            ScaleX = targetWidth / sourceWidth;
            ScaleY = targetHeight / sourceHeight;

            #region Ratio Fixing

            /* 가로 세로 비율 유지*/
            if (ScaleX < ScaleY)
            {
                // The smaller scale wins so the whole source fits, and the spare space on the
                // other axis is split evenly: source 100×50 into target 200×200 gives ScaleX 2 and
                // ScaleY 4, so both become 2, TranslationX 0 and TranslationY (200 - 50·2)·0.5 =
                // 50.
                ScaleY = ScaleX;
                TranslationX = 0;
                TranslationY = (targetHeight - sourceHeight * ScaleX) * 0.5;
            }
            else
            {
                // Here the height limits the fit, so ScaleY is used on both axes and the source is
                // centred horizontally; equal scales also take this branch and get zero offsets.
                ScaleX = ScaleY;
                TranslationX = (targetWidth - sourceWidth * ScaleY) * 0.5;
                TranslationY = 0;
            }
            #endregion
        }
    }
}
