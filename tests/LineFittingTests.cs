/*
 * Checks the line geometry helpers and the line-centre store that turns eight edge centres into
 * four rectangle corners. Each recipe test builds a fresh environment with one subsystem and sets
 * centres per FOV and direction through static LineFittingManager calls. It clears them again
 * before ending.
 */
using System;
using System.Linq;
using Xunit;

namespace VisionCommon.Tests
{
    public class LineFittingTests
    {
        /// <summary>
        /// Compares both coordinates to six decimal places, so tiny rounding in fitted lines still
        /// passes.
        /// </summary>
        static void At(double x, double y, DoublePoint p)
        {
            Assert.Equal(x, p.X, 6);
            Assert.Equal(y, p.Y, 6);
        }

        [Fact]
        public void NativeLineGeometry()
        {
            // With coefficients read as a·x + b·y + c = 0, these lines are x = 3 and y = 4, which
            // meet at (3, 4).
            At(3, 4, NativePattern.GetIntersectionPoint<StaticPoint>(new LineEquation(1, 0, -3), new LineEquation(0, 1, -4)));
            // Two-point lines y = 2x and y = -x + 6 meet at (2, 4).
            At(2, 4, NativePattern.GetIntersectionPoint<ImagePoint>(new LineEquation(0, 0, 1, 2), new LineEquation(0, 6, 6, 0)));
            // x = 3 and x = 4 never meet, and the test expects both coordinates to be NaN rather
            // than an exception.
            var parallel = NativePattern.GetIntersectionPoint<ImagePoint>(new LineEquation(1, 0, -3), new LineEquation(1, 0, -4));
            Assert.True(double.IsNaN(parallel.X) && double.IsNaN(parallel.Y));

            // The perpendicular to y = x through (1, 1) is y = -x + 2; it meets y = 5 at (-3, 5).
            At(-3, 5, NativePattern.GetVerticalIntersectionPoint(new ImagePoint(1, 1), new LineEquation(1, -1, 0), new LineEquation(0, 1, -5)));
            // Point (3, 4) to 3x + 4y = 0 gives |3·3 + 4·4| / √(3² + 4²) = 25 / 5 = 5.
            Assert.Equal(5, NativePattern.GetDistancePointToLine(new ImagePoint(3, 4), new LineEquation(3, 4, 0)), 9);
            // 2y − 2 = 0 is y = 1, so (1, −1) lies |2·(−1) − 2| / 2 = 2 away; dividing by the
            // normal's length matters here.
            Assert.Equal(2, NativePattern.GetDistancePointToLine(new ImagePoint(1, -1), new LineEquation(0, 2, -2)), 9);
        }

        /// <summary>
        /// Single() fails the test unless the built recipe yields exactly one subsystem, which
        /// every caller below relies on.
        /// </summary>
        static SubSysInfo StartRecipe()
        {
            var env = TestEnv.Create();
            env.RecipeManager.ActivateRecipe("R1");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 4);
            return VisionRecipeManager.GetSubSysInfos().Single();
        }

        // The line centres of a slightly turned rectangle with corners LT (0,0), RT (100,2),
        // LB (-1,50) and RB (99,52): each FOV sees one point of its top or bottom edge (H) and
        // one of its side edge (V).
        static void SetCentres(SubSysInfo subSys, bool skipLast = false)
        {
            void Set(eFovId fov, eLineDirection dir, double x, double y) =>
                LineFittingManager.SetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSys, fov), dir, new StaticPoint(x, y));
            // Top edge: the Fov1 and Fov2 H points give slope (1.8 − 0.2) / (90 − 10) = 0.02, as
            // from (0,0) to (100,2). Left edge: the Fov1 and Fov3 V points shift x by −0.02 per
            // unit of y and pass x = 0 at y = 0. Together they yield corner (0, 0).
            Set(eFovId.Fov1, eLineDirection.H, 10, 0.2);
            Set(eFovId.Fov1, eLineDirection.V, -0.2, 10);
            Set(eFovId.Fov2, eLineDirection.H, 90, 1.8);
            Set(eFovId.Fov2, eLineDirection.V, 99.8, 12);
            Set(eFovId.Fov3, eLineDirection.H, 9, 50.2);
            Set(eFovId.Fov3, eLineDirection.V, -0.8, 40);
            Set(eFovId.Fov4, eLineDirection.H, 89, 51.8);
            // skipLast leaves the Fov4 V centre unset so a caller can test the incomplete case.
            if (!skipLast)
                Set(eFovId.Fov4, eLineDirection.V, 99.2, 42);
        }

        [Fact]
        public void FixedMeasurePointsAreTheFourCorners()
        {
            var subSys = StartRecipe();
            SetCentres(subSys);

            var corners = LineFittingManager.GetFixedMeasurePoints(subSys);

            // Expected order is LT, RT, LB, RB. For example, RB is where the bottom line through
            // (9, 50.2) and (89, 51.8) meets the right line through (99.8, 12) and (99.2, 42). At
            // x = 99, y = 50.2 + 90·0.02 = 52.
            Assert.Equal(4, corners.Count);
            Assert.All(corners, c => Assert.IsType<StaticPoint>(c));
            At(0, 0, corners[0]);
            At(100, 2, corners[1]);
            At(-1, 50, corners[2]);
            At(99, 52, corners[3]);
            // Clears the stored centres so no later test starts with them.
            LineFittingManager.ClearLineCenterPoints(subSys);
        }

        [Fact]
        public void CentrePointsAreCopiedClearedAndRequiredForCorners()
        {
            var subSys = StartRecipe();
            var fov2 = VisionRecipeManager.GetFovInfo(subSys, eFovId.Fov2);
            var point = new StaticPoint(1, 2);
            LineFittingManager.SetLineCenterPoint(fov2, eLineDirection.V, point);
            // Changing the caller's point after the call must not reach the stored centre, so the
            // store has to keep its own copy.
            point.X = 7;
            At(1, 2, LineFittingManager.GetLineCenterPoint(fov2, eLineDirection.V));
            // A second set for the same FOV and direction replaces the first.
            LineFittingManager.SetLineCenterPoint(fov2, eLineDirection.V, new StaticPoint(3, 4));
            At(3, 4, LineFittingManager.GetLineCenterPoint(fov2, eLineDirection.V));
            // A direction never set reads back as null.
            Assert.Null(LineFittingManager.GetLineCenterPoint(fov2, eLineDirection.H));

            LineFittingManager.ClearLineCenterPoints(subSys);
            Assert.Null(LineFittingManager.GetLineCenterPoint(fov2, eLineDirection.V));

            // One missing centre (Fov4 V) gives no corners at all.
            SetCentres(subSys, skipLast: true);
            Assert.Null(LineFittingManager.GetFixedMeasurePoints(subSys));
            LineFittingManager.ClearLineCenterPoints(subSys);
            // Clearing for a subsystem the recipe does not know throws KeyNotFoundException
            // instead of doing nothing.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() =>
                LineFittingManager.ClearLineCenterPoints(new SubSysInfo(new UnitInfo(eUnitId.None, ""), eSubSysId.None, "")));
        }
    }
}
