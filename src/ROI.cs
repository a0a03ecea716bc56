/*
 * Describes a rectangular region of interest by a fractional centre, whole-pixel size, rotation
 * angle, index and colour. Edge positions are derived on every read by truncating centre ± half
 * size to int, and rotated points come from rotating these unrotated points about the centre
 * through MathUtil. Static helpers translate a region, test or clamp it against an image size, and
 * convert to and from System.Drawing.Rectangle. Construction and Clone copy the Angle, so each
 * region owns its own.
 */
using Aurora.Api.DataType;
using System;

namespace VisionCommon
{
    public class ROI : ICloneable
    {
        /// <summary>
        /// The centre is fractional while Width and Height are whole pixels; the edge properties
        /// below combine the two.
        /// </summary>
        public double CenterX { get; set; }
        public double CenterY { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }
        public Angle Angle { get; set; } = new Angle();
        public eRoiIdx RoiIdx { get; set; }

        public eColor RoiColor { get; set; } = eColor.Cyan;

        /// <summary>
        /// Each read builds a new point, so changing X or Y on it does not move the region.
        /// </summary>
        public ImagePoint Center
        {
            get { return new ImagePoint(CenterX, CenterY); }
            private set
            {
                CenterX = value.X;
                CenterY = value.Y;
            }
        }

        public ImagePoint LeftTop { get { return new ImagePoint(Left, Top); } }

        public ImagePoint RightBottom { get { return new ImagePoint(Right, Bottom); } }

        /// <summary>
        /// The (int) cast truncates toward zero, so near zero the span can shrink: CenterX 1 with
        /// Width 5 gives Left -1 (from -1.5) and Right 3 (from 3.5), a span of 4.
        /// </summary>
        public int Left { get { return (int)(CenterX - Width * 0.5); } }

        public int Right { get { return (int)(CenterX + Width * 0.5); } }

        public int Top { get { return (int)(CenterY - Height * 0.5); } }

        public int Bottom { get { return (int)(CenterY + Height * 0.5); } }

        /// <summary>
        /// Recomputed on each read from the current centre, size and angle.
        /// </summary>
        public ImagePoint RotatedLeftTop { get { return GetRotatedLeftTop(this); } }

        public ImagePoint RotatedRightBottom { get { return GetRotatedRightBottom(this); } }

        public ImagePoint RotatedLeftCenter { get { return GetRotatedLeftCenter(this); } }

        public ImagePoint RotatedRightCenter { get { return GetRotatedRightCenter(this); } }

        public ROI() { }

        public ROI(ImagePoint center, int width, int height, eRoiIdx roiIdx = eRoiIdx.Roi0, eColor roiColor = eColor.Cyan) :
            this(center.X, center.Y, width, height, roiIdx, roiColor)
        { }

        public ROI(double centerX, double centerY, int width, int height, eRoiIdx roiIdx = eRoiIdx.Roi0, eColor roiColor = eColor.Cyan) :
            this(centerX, centerY, width, height, new Angle(), roiIdx, roiColor)
        { }

        public ROI(ImagePoint center, int width, int height, Angle angle, eRoiIdx roiIdx = eRoiIdx.Roi0, eColor roiColor = eColor.Cyan) :
            this(center.X, center.Y, width, height, angle, roiIdx, roiColor)
        { }

        public ROI(double centerX, double centerY, int width, int height, Angle angle, eRoiIdx roiIdx = eRoiIdx.Roi0, eColor roiColor = eColor.Cyan)
        {
            CenterX = centerX;
            CenterY = centerY;
            Width = width;
            Height = height;
            // The angle is cloned, so later changes to the caller's Angle do not rotate this
            // region.
            Angle = angle.Clone() as Angle;
            RoiIdx = roiIdx;
            RoiColor = roiColor;
        }

        public static bool IsNullOrEmpty(ROI roi)
        {
            if (roi == null)
                return true;

            // A zero width or height counts the same as a missing region; negative sizes are not
            // treated as empty.
            return (roi.Width == 0 || roi.Height == 0);
        }

        public object Clone()
        {
            return new ROI(CenterX, CenterY, Width, Height, Angle.Clone() as Angle, RoiIdx, RoiColor);
        }

        public override string ToString()
        {
            return string.Format("Left : {0:F2}, Right : {1:F2}, Center : {2}, ", Left, Right, Center) +
                   string.Format("Top : {0:F2}, Bottom : {1:F2}, ", Top, Bottom) +
                   string.Format("Width : {0:F2}, Height : {1:F2}, Angle : {2}, ", Width, Height, Angle) +
                   string.Format("RoiIdx : {0}, RoiColor : {1}", RoiIdx, RoiColor.ToString());
        }

        public static ROI Translate(ROI roi, ImagePoint translation)
        {

            // Adding two ImagePoints yields an ImagePoint at run time, so the as cast succeeds;
            // size, angle, index and colour are kept.
            return new ROI((roi.Center + translation) as ImagePoint, roi.Width, roi.Height, roi.Angle.Clone() as Angle, roi.RoiIdx, roi.RoiColor);
        }

        public static ImagePoint GetRotatedLeftTop(ROI roi)
        {
            return MathUtil.Rotate(roi.LeftTop, roi.Angle, roi.Center) as ImagePoint;
        }

        public static ImagePoint GetRotatedRightBottom(ROI roi)
        {
            return MathUtil.Rotate(roi.RightBottom, roi.Angle, roi.Center) as ImagePoint;
        }

        public static ImagePoint GetRotatedLeftCenter(ROI roi)
        {
            // Height / 2 is integer division: Top 10 with Height 5 gives Y 12, not 12.5, and the
            // right-centre point below uses Bottom 15 minus 2, giving 13, so the two can sit on
            // different rows.
            return MathUtil.Rotate(new ImagePoint() { X = roi.Left, Y = roi.Top + roi.Height / 2 }, roi.Angle, roi.Center) as ImagePoint;
        }

        public static ImagePoint GetRotatedRightCenter(ROI roi)
        {
            return MathUtil.Rotate(new ImagePoint() { X = roi.Right, Y = roi.Bottom - roi.Height / 2 }, roi.Angle, roi.Center) as ImagePoint;
        }

        public static bool IsOutsideImage(ROI roi, ImageSize imageSize)
        {
            // A region touching the last column or row counts as outside: Right equal to the image
            // width fails, since valid indices run to width - 1.
            if (roi.Left < 0)
                return true;
            if (roi.Top < 0)
                return true;
            if (imageSize.Width <= roi.Right)
                return true;
            if (imageSize.Height <= roi.Bottom)
                return true;

            return false;
        }

        public static ROI FitRoiToImage(ROI roi, ImageSize imageSize)
        {
            // Each edge is clamped independently and an edge already inside stays as computed:
            // image width 100 and edges -10 to 120 give 0 to 99, so Width 99 centred at 49.5.
            int left = roi.Left;
            int right = roi.Right;
            int top = roi.Top;
            int bottom = roi.Bottom;

            if (roi.Left < 0)
                left = 0;
            if (roi.Top < 0)
                top = 0;
            if (imageSize.Width <= roi.Right)
                right = (int)(imageSize.Width - 1);
            if (imageSize.Height <= roi.Bottom)
                bottom = (int)(imageSize.Height - 1);

            // The angle is passed through and cloned by the constructor, but the index and colour
            // are reset to Roi0 and Cyan rather than copied.
            return new ROI(new ImagePoint((left + right) * 0.5, (top + bottom) * 0.5), right - left, bottom - top, roi.Angle, eRoiIdx.Roi0, eColor.Cyan);
        }

        public static System.Drawing.Rectangle ToRectangle(ROI roi)
        {
            // Rotation is dropped; the rectangle uses the truncated Left and Top with the stored
            // size.
            return new System.Drawing.Rectangle(roi.Left, roi.Top, roi.Width, roi.Height);
        }

        public static ROI FromRectangle(System.Drawing.Rectangle rectangle)
        {
            // The inverse of ToRectangle for an unrotated region: rectangle (10, 20, 30, 40) gives
            // centre (25, 40).
            return new ROI(rectangle.Left + rectangle.Width * 0.5, rectangle.Top + rectangle.Height * 0.5, rectangle.Width, rectangle.Height, new Angle(), eRoiIdx.Roi0, eColor.Cyan);
        }
    }
}
