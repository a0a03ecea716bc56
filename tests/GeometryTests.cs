/*
 * Checks the geometry types: point subtypes that must not mix, angles and their normalisation,
 * MathUtil transforms, coordinate-system conversions, align deltas, regions of interest, fixtures,
 * crosses and line equations. At compares a point to a given number of decimal places, so rounding
 * noise from trigonometry passes, and Deg creates an angle from degrees. Each expected value is
 * traced by hand from its inputs; several are worked through in the comments below.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aurora.Api.DataType;
using Xunit;

namespace VisionCommon.Tests
{
    public class GeometryTests
    {
        static void At(double x, double y, DoublePoint p, int digits = 6)
        {
            Assert.Equal(x, p.X, digits);
            Assert.Equal(y, p.Y, digits);
        }

        static Angle Deg(double d) => Angle.CreateWithDegree(d);

        [Fact]
        public void TypedPointArithmeticKeepsTypeAndCentroidsAndTransform()
        {
            // Arithmetic on a point subtype returns that same subtype.
            var sum = new ImagePoint(1, 2) + new ImagePoint(3, 5);
            Assert.IsType<ImagePoint>(sum);
            At(4, 7, sum);
            // -(1,2) × 4 is (-4,-8); minus (1,1) is (-5,-9); divided by 2 is (-2.5,-4.5).
            var m = (-new MotionPoint(1, 2) * 4 - new MotionPoint(1, 1)) / 2;
            Assert.IsType<MotionPoint>(m);
            At(-2.5, -4.5, m);

            // The centroid of (0,0), (3,0) and (0,3) is (1,1). The two-point overload gives the
            // midpoint, (2,3.5).
            var c = DoublePoint.GetCentroid(new List<DoublePoint> { new StaticPoint(0, 0), new StaticPoint(3, 0), new StaticPoint(0, 3) });
            Assert.IsType<StaticPoint>(c);
            At(1, 1, c);
            At(2, 3.5, DoublePoint.GetCentroid(new ImagePoint(1, 2), new ImagePoint(3, 5)));

            // 200x100 into 100x100: scale 0.5 on both axes, centred on Y by 25.
            var t = DoublePoint.Transform(new StaticPoint(10, 20), new TransformScaleTranslation(200, 100, 100, 100));
            Assert.IsType<StaticPoint>(t);
            // (10,20) × 0.5 is (5,10), and the Y offset of 25 makes it (5,35).
            At(5, 35, t);
        }

        [Fact]
        public void MixedPointTypesThrow()
        {
            // Adding, subtracting, taking a centroid or measuring across subtypes throws, but
            // equality does not throw; it returns false. Equals(null) is false.
            Assert.Throws<PointTypeMismatchException>(() => new ImagePoint(1, 1) + new MotionPoint(1, 1));
            Assert.Throws<PointTypeMismatchException>(() => new StaticPoint(1, 1) - new MotionPoint(1, 1));
            Assert.Throws<PointTypeMismatchException>(() => DoublePoint.GetCentroid(new List<DoublePoint> { new MotionPoint(0, 0), new StaticPoint(3, 0) }));
            Assert.Throws<PointTypeMismatchException>(() => MathUtil.CalculateDistance(new StaticPoint(0, 0), new ImagePoint(3, 4)));
            Assert.False(new ImagePoint(1, 2) == new StaticPoint(1, 2));
            Assert.False(new ImagePoint(1, 2).Equals(null));
        }

        [Fact]
        public void AnglesCreateOperateAndNormalize()
        {
            Assert.Equal(180, Angle.CreateWithRadian(Math.PI).Degree, 9);
            Assert.Equal(Math.PI / 2, Deg(90).Radian, 12);
            // Degrees are reduced by whole turns while keeping their sign: 725 becomes 5 and -725
            // becomes -5. Likewise 350 + 20 gives 10, and 100 × 3 = 300 stays as it is.
            Assert.Equal(5, Deg(725).Degree, 9);
            Assert.Equal(-5, Deg(-725).Degree, 9);
            Assert.Equal(10, (Deg(350) + Deg(20)).Degree, 9);
            Assert.Equal(-20, (Deg(10) - Deg(30)).Degree, 9);
            Assert.Equal(-10, (-Deg(10)).Degree, 9);
            Assert.Equal(300, (Deg(100) * 3).Degree, 9);
            // The comparison uses the stored degrees, so 350 > -10.
            Assert.True(Deg(350) > Deg(-10));

            // NormalizeAngle gives [-180, 180): both ends and both wrap directions.
            Assert.Equal(-170, Angle.NormalizeAngle(Deg(190)).Degree, 9);
            Assert.Equal(170, Angle.NormalizeAngle(Deg(-190)).Degree, 9);
            Assert.Equal(-180, Angle.NormalizeAngle(Deg(180)).Degree, 9);
            Assert.Equal(-180, Angle.NormalizeAngle(Deg(-180)).Degree, 9);
            Assert.Equal(0, Angle.NormalizeAngle(Deg(360)).Degree, 9);
            // DenormalizeAngle maps a negative angle into [0, 360): -90 becomes 270, and 90 is
            // left as it is.
            Assert.Equal(270, Angle.DenormalizeAngle(Deg(-90)).Degree, 9);
            Assert.Equal(90, Angle.DenormalizeAngle(Deg(90)).Degree, 9);
            // π/3 is 60 degrees, and the sign of the second argument sets the sign of the result.
            Assert.Equal(-60, Angle.GetSignedNormalizeAngle(Math.PI / 3, -0.5).Degree, 9);
            Assert.Equal(60, Angle.GetSignedNormalizeAngle(Math.PI / 3, 0.5).Degree, 9);
        }

        [Fact]
        public void MathUtilRotatesTranslatesAndMeasures()
        {
            // The offset from (1,1) is (10,0). Turned 90° it becomes (0,10), which puts the point
            // at (1,11).
            At(1, 11, MathUtil.Rotate(new ImagePoint(11, 1), Deg(90), new ImagePoint(1, 1)));
            // (10,0) turned 90° is (0,10); flipping Y negates y, giving (0,-10).
            At(0, -10, MathUtil.RotateFlip(new ImagePoint(10, 0), Deg(90), eFlipY.True));
            At(0, 10, MathUtil.RotateFlip(new ImagePoint(10, 0), Deg(90), eFlipY.False));
            // (1,0) + (2,0)/2 = (2,0), turned 90° to (0,2), times 2.
            At(0, 4, MathUtil.TranslateRotateScale(new ImagePoint(1, 0), Deg(90), new ImagePoint(0, 0), 2, new ImagePoint(2, 0)));
            // (1,0) turned 90° is (0,1). Adding (2,0)/2 gives (1,1), and scaling by 2 gives (2,2).
            At(2, 2, MathUtil.RotateTranslateScale(new ImagePoint(1, 0), Deg(90), new ImagePoint(0, 0), 2, new ImagePoint(2, 0)));
            // Scaling (1,1) by 2 on X and 3 on Y gives (2,3); turning that 90° gives (-3,2).
            At(-3, 2, MathUtil.ScaleRotate(new ImagePoint(1, 1), Deg(90), 2, 3));
            Assert.Equal(5, MathUtil.CalculateDistance(new StaticPoint(0, 0), new StaticPoint(3, 4)), 12);
            At(1.5, 2, MathUtil.CalculateCenter(new StaticPoint(0, 0), new StaticPoint(3, 4)));
            // The angle of a line pointing left is 180 and of a line pointing down is -90.
            Assert.Equal(180, MathUtil.GetLineAngle(new ImagePoint(0, 0), new ImagePoint(-1, 0)).Degree, 9);
            Assert.Equal(-90, MathUtil.GetLineAngle(new ImagePoint(0, 0), new ImagePoint(0, -1)).Degree, 9);
            Assert.Equal(1500, MathUtil.ConvertUnitSecToMilli(1.5), 9);
            Assert.Equal(1.5, MathUtil.ConvertUnitMilliToSec(1500), 9);
            // Converting between milli and micro multiplies or divides by 1000.
            Assert.Equal(12.5, MathUtil.ConvertUnitMilliToMicro(0.0125), 9);
            Assert.Equal(0.0125, MathUtil.ConvertUnitMicroToMilli(12.5), 9);
        }

        [Fact]
        public void CoordSystemConvertsPointsAnglesAndDeltas()
        {
            var source = new CoordSystem(Deg(90), eFlipY.True, eDirection.Plus);
            var target = new CoordSystem(Deg(0), eFlipY.False, eDirection.Minus, eDirection.Minus);
            var p = CoordSystem.ApplyDirection(new StaticPoint(1, 2), source, target);
            Assert.IsType<StaticPoint>(p);
            // (1,2) maps to (2,1), and converting back from target to source returns (1,2).
            At(2, 1, p);
            At(1, 2, CoordSystem.ApplyDirection(p, target, source));
            // This rotation-only overload turns (1,0) by 90° to (0,-1), the opposite sense to
            // MathUtil.RotateFlip with flip False.
            At(0, -1, CoordSystem.ApplyDirection(new StaticPoint(1, 0), Deg(90), eFlipY.False));
            At(0, 1, CoordSystem.ApplyDirection(new StaticPoint(1, 0), new SetupDirection { RotationX = 90, FlipY = eFlipY.True }));
            // A Minus T or Z direction negates the value.
            Assert.Equal(-0.5, CoordSystem.ApplyDirectionT(0.5, target));
            Assert.Equal(-0.5, CoordSystem.ApplyDirectionZ(0.5, target));
            // A Y flip negates the angle.
            Assert.Equal(-30, CoordSystem.NormalizeAngleDirection(Deg(30), (int)eFlipY.True).Degree, 9);

            // DirectionZ is not set on the setup, so it comes out as Plus.
            var fromSetup = new SetupDirection { RotationX = 270, FlipY = eFlipY.True, DirectionT = eDirection.Minus }.ToCoordSystem();
            Assert.Equal(new CoordSystem(Deg(270), eFlipY.True, eDirection.Minus, eDirection.Plus), fromSetup);
            Assert.Equal(eCoordSysType.R270_FlipY, CoordSystem.ToCoordSysType(fromSetup));
        }

        [Fact]
        public void CoordSysTypeRoundTripsAndFlipsStayInRange()
        {
            // Covers all eight values 0 to 7. For example, i = 1 mirrors in X to 3 + 4 = 7, and i
            // = 5 mirrors to 3; mirroring in Y maps 1 to 5 and 5 to 1.
            for (int i = 0; i < 8; i++)
            {
                var type = (eCoordSysType)i;
                var cs = CoordSystem.ToCoordSystem(type, eDirection.Minus);
                Assert.Equal(type, CoordSystem.ToCoordSysType(cs));
                Assert.Equal(eDirection.Minus, cs.DirectionT);
                // Mirroring X is a half turn plus a Y flip; mirroring Y toggles the flip only.
                var xFlipped = (eCoordSysType)((i + 2) % 4 + (i < 4 ? 4 : 0));
                Assert.Equal(CoordSystem.ToCoordSystem(xFlipped, eDirection.Minus), CoordSystem.XFlip(cs));
                Assert.Equal((eCoordSysType)((i + 4) % 8), CoordSystem.ToCoordSysType((CoordSystem)cs.YFlip()));
            }
        }

        [Fact]
        public void AlignDeltaArithmeticTextAndPosition()
        {
            var a = new AlignDelta(new StaticPoint(1, 2), Deg(10));
            var b = new AlignDelta(new StaticPoint(0.5, 0.25), Deg(355));
            // 10 + 355 is 365, which reduces to 5. 10 − 355 = -345 is kept as it is.
            Assert.Equal(new AlignDelta(new StaticPoint(1.5, 2.25), Deg(5)), a + b);
            Assert.Equal(new AlignDelta(new StaticPoint(0.5, 1.75), Deg(-345)), a - b);
            Assert.Equal(new AlignDelta(new StaticPoint(-1, -2), Deg(-10)), -a);
            // Millimetres are shown to three decimals and degrees to four. ToStringUm multiplies
            // by 1000 and shows one decimal, so 0.0125 becomes 12.5.
            Assert.Equal("dX : 1.000 [mm]\ndY : 2.000 [mm]\ndT : 10.0000 [deg]", a.ToString());
            Assert.Equal("dX : 12.5 [um]\ndY : -500.0 [um]\ndT : 1.0000 [deg]", new AlignDelta(new StaticPoint(0.0125, -0.5), Deg(1)).ToStringUm());
            Assert.True(a.IsValid());
            // A NaN in Y makes the delta invalid.
            Assert.False(new AlignDelta(new StaticPoint(0, double.NaN), Deg(0)).IsValid());
            var pos = a.ToPosition();
            // X and Y come from the point, T from the degrees, and Z is 0.
            Assert.Equal(new[] { 1.0, 2.0, 10.0, 0.0 }, new[] { pos.X, pos.Y, pos.T, pos.Z });
            Assert.Throws<PointTypeMismatchException>(() => a + new AlignDelta(new MotionPoint(1, 1), Deg(0)));
        }

        [Fact]
        public void RoiGeometry()
        {
            // With the centre at (50,40), size 20x10 and a 90° turn, the left-top corner ends up
            // at (55,30).
            var roi = new ROI(new ImagePoint(50, 40), 20, 10, Deg(90));
            At(55, 30, roi.RotatedLeftTop);
            At(45, 50, roi.RotatedRightBottom);
            At(50, 30, roi.RotatedLeftCenter);
            At(50, 50, roi.RotatedRightCenter);
            var moved = ROI.Translate(roi, new ImagePoint(5, -5));
            At(55, 35, moved.Center);
            Assert.Equal(90, moved.Angle.Degree, 9);

            var rect = new Rectangle(10, 20, 31, 41);
            // Converting a Rectangle to a ROI and back is exact, including for odd sizes.
            Assert.Equal(rect, ROI.ToRectangle(ROI.FromRectangle(rect)));
            var defaultRoi = RoiUtil.GetDefaultFindRoi(new ImageSize { Width = 640, Height = 480 });
            // The default find ROI is inset 25 from each edge: 640 − 50 = 590 and 480 − 50 = 430.
            Assert.Equal(new Rectangle(25, 25, 590, 430), ROI.ToRectangle(defaultRoi));
        }

        [Fact]
        public void RoiAgainstImageBorders()
        {
            var size = new ImageSize { Width = 100, Height = 100 };
            // A 100x100 region centred in a 100x100 image counts as outside, but 98x98 does not.
            // (10,50) with width 22 reaches x = -1, so it is outside.
            Assert.True(ROI.IsOutsideImage(new ROI(50, 50, 100, 100), size));
            Assert.False(ROI.IsOutsideImage(new ROI(50, 50, 98, 98), size));
            Assert.True(ROI.IsOutsideImage(new ROI(10, 50, 22, 10), size));
            // (10,90) at 40x40 spans x from -10 to 30 and y from 70 to 110. Fitting clamps this to
            // a 30-wide, 29-high box from (0,70), and the angle is kept.
            var fitted = ROI.FitRoiToImage(new ROI(10, 90, 40, 40, Deg(3)), size);
            Assert.Equal(new Rectangle(0, 70, 30, 29), ROI.ToRectangle(fitted));
            Assert.Equal(3, fitted.Angle.Degree, 9);
            Assert.False(ROI.IsOutsideImage(fitted, size));
        }

        [Fact]
        public void FixtureMovesRoiByOffsetAndRotation()
        {
            var fixture = new FixtureResult { Origin = new ImagePoint(0, 0), Offset = new ImagePoint(10, 0), Rotation = Deg(90) };
            var roi = new ROI(10, 0, 4, 2, Deg(5));
            // The offset is added first, moving (10,0) to (20,0), which is then turned 90° about
            // the origin to (0,-20). The flag set to false turns the other way, giving (0,20). The
            // region's angle grows by 90 to 95 and its size is unchanged.
            var ccw = Fixture.GetFixtureROI(ePatternType.LineFinder, roi, fixture);
            At(0, -20, ccw.Center);
            Assert.Equal(95, ccw.Angle.Degree, 9);
            Assert.Equal((4, 2), (ccw.Width, ccw.Height));
            At(0, 20, Fixture.GetFixtureROI(ePatternType.LineFinder, roi, fixture, false).Center);
            // Zero fixture rotation only shifts the centre and keeps the region's angle.
            var shifted = Fixture.GetFixtureROI(ePatternType.LineFinder, roi, new FixtureResult { Offset = new ImagePoint(1, 1) });
            At(11, 1, shifted.Center);
            Assert.Equal(5, shifted.Angle.Degree, 9);
        }

        [Fact]
        public void CrossLinesAndLineEquation()
        {
            var cross = new Cross(new ImagePoint(10, 10), Deg(90), 5);
            At(10, 5, cross.VerticalLine.Start);
            At(10, 15, cross.VerticalLine.End);
            Assert.Equal(10, cross.VerticalLine.Length, 9);
            Assert.Equal(eLineDirection.V, cross.VerticalLine.GetLineDirection());
            Assert.Equal(eLineDirection.H, cross.HorizontalLine.GetLineDirection());
            // Per these asserts, 45 counts as horizontal, -46 as vertical and 200 as horizontal.
            Assert.Equal(eLineDirection.H, Line<ImagePoint>.GetLineDirection(Deg(45)));
            Assert.Equal(eLineDirection.V, Line<ImagePoint>.GetLineDirection(Deg(-46)));
            Assert.Equal(eLineDirection.H, Line<ImagePoint>.GetLineDirection(Deg(200)));

            // The line through (1,2) and (3,6) has slope 2, so y = 2x: x = 4 gives y = 8, and y =
            // 8 gives x = 4.
            var le = new LineEquation(1, 2, 3, 6);
            Assert.Equal(8, le.GetY(4), 9);
            Assert.Equal(4, le.GetX(8), 9);
            // The line is 2x + 4y − 8 = 0: x = 2 gives y = 1, and y = 1 gives x = 2.
            var general = new LineEquation(2, 4, -8);
            Assert.Equal(1, general.GetY(2), 9);
            Assert.Equal(2, general.GetX(1), 9);
        }
    }
}
