/*
 * Tests for result objects: how align and pattern results clone, how material positions print in
 * the configured coordinate unit, how a caliper picks its width, and what text a pattern result
 * gives. ActiveRecipe.Create builds a fresh environment and activates a recipe with the needed
 * FOVs before any test that looks up FOVs. Found wraps results in a FoundOK PatternResult for the
 * shared SubSys. Position text depends on VisionSettingManager.VisionSetting, which TestEnv.Create
 * replaces, so each test that formats positions creates an environment first.
 */
using System.Collections.Generic;
using System.Linq;
using VisionCommon.Agent;
using Xunit;

namespace VisionCommon.Tests
{
    /// <summary>
    /// TestEnv.Create() plus an activated recipe "R1" with one unit (U1), one subsystem (S1) and
    /// the given number of FOVs.
    /// </summary>
    static class ActiveRecipe
    {
        /// <summary>
        /// The recipe goes into the store after ActivateRecipe and is returned as the same
        /// instance, so callers such as Layout can add to its FOV recipes afterwards.
        /// </summary>
        public static VisionRecipeDef Create(int fovCount)
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), fovCount);
            // These names match the UnitInfo and SubSysInfo that the tests build by hand.
            recipe.UnitRecipes[0].UnitName = "U1";
            recipe.UnitRecipes[0].SubSysRecipes[0].SubSysName = "S1";
            env.RecipeManager.ActivateRecipe("R1");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            return recipe;
        }
    }

    public class ResultTests
    {
        /// <summary>
        /// The one subsystem key used by every pattern result in these tests.
        /// </summary>
        static readonly SubSysInfo SubSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U1"), eSubSysId.SubSys1, "S1");

        /// <summary>
        /// Builds a FoundOK result at pattern index 1 of the given FOV and sets the FovId in both
        /// the index and the result.
        /// </summary>
        static PatternResult Found(eFovId fovId, params BaseResult[] results)
        {
            return new PatternResult { PatternIndex = new PatternIndex(SubSys, fovId, 1), Status = eFoundStatus.FoundOK, Results = results.ToList(), FovId = fovId };
        }

        [Fact]
        public void AlignResultCloneKeepsPatternResultsOfEveryFov()
        {
            // Two FOVs, so that Fov1 and Fov2 both exist in the active recipe when results are
            // cloned and printed.
            ActiveRecipe.Create(2);
            var fov1 = new FovInfo(SubSys, eFovId.Fov1);
            var fov2 = new FovInfo(SubSys, eFovId.Fov2);
            var pr1 = Found(eFovId.Fov1, new PatternMatchingResult(new ImagePoint(10, 20), new ImagePoint(1, 2), Angle.CreateWithDegree(3), 0.9));
            var pr2 = Found(eFovId.Fov2, new ShapeModelFinderResult(new ImagePoint(30, 40), new ImagePoint(), new Angle(), 0.8, 5, 6, 0),
                new EdgeFinderResult(new ImagePoint(1, 1), new Angle(), 1, 0, -1),
                new OcrResult(eOcrType.OcrRead, new ImagePoint(2, 2), new ImagePoint(), new Angle(), 0.7, "A1", new ROI(), eFoundStatus.FoundOK),
                new BrightnessResult(new ImagePoint(3, 3), 10, 200, 90),
                new LineIntersectionResult(new ImagePoint(4, 4), new ImagePoint(), null, null));
            pr2.MoreInfo = new FixtureResult { Origin = new ImagePoint(30, 40) };
            var align = new AlignResult(1, AlignStatus.OK, new AlignDelta(new StaticPoint(0.1, 0.2), Angle.CreateWithDegree(0.5)), eAlignAlgorithm.Pattern);
            // Fov2 is inserted before Fov1. The clone's keys are still expected as Fov1, Fov2, so
            // the clone orders its PatternResults by FOV rather than by insertion.
            align.PatternResults[fov2] = pr2;
            align.PatternResults[fov1] = pr1;

            var clone = align.Clone();

            Assert.Equal(new[] { eFovId.Fov1, eFovId.Fov2 }, clone.PatternResults.Keys.Select(k => k.FovId).ToArray());
            // The clone reuses the PatternResult instances, whereas Delta is checked below to be a
            // distinct but equal object.
            Assert.Same(pr1, clone.PatternResults[fov1]);
            // pr2 holds five results and prints five lines, one per result. The MoreInfo fixture
            // adds no line.
            Assert.Equal(5, clone.PatternResults[fov2].ToString().Split('\n').Length);
            Assert.NotSame(align.Delta, clone.Delta);
            Assert.Equal(align.Delta, clone.Delta);
            Assert.Equal(AlignStatus.OK, clone.Status);

            // The param keeps the measure result it is given. Its image position prints with two
            // decimals, so (10, 20) becomes I(10.00, 20.00).
            var param = new AlignResultsParam(new Dictionary<int, BaseResult> { [0] = pr1.Results.First() }, new Dictionary<int, AlignResult> { [0] = clone });
            Assert.Equal("I(10.00, 20.00)", param.MeasureResults[0].ImagePosition.ToString());
        }

        [Fact]
        public void MaterialPositionIsWrittenInTheSettingUnit()
        {
            // Creates a VisionSetting whose CoordUnit the test then switches between MM and UM.
            TestEnv.Create();
            var result = new BaseResult { MaterialPosition = new StaticPoint(1.23456, -0.5) };

            VisionSettingManager.VisionSetting.CoordUnit = eCoordUnit.MM;
            // In MM the point prints with two decimals: 1.23456 rounds to 1.23 and -0.5 to -0.50.
            Assert.Equal("S(1.23, -0.50)", result.ConvertMaterialPosition());
            // Cloning a BrightnessResult keeps the base fields set on it, both the material
            // position and the angle.
            var brightness = new BrightnessResult(new ImagePoint(3, 3), 10, 200, 90) { MaterialPosition = new StaticPoint(2.5, 3.5), Angle = Angle.CreateWithDegree(-30) }.Clone();
            Assert.Equal("S(2.50, 3.50)", brightness.ConvertMaterialPosition());
            Assert.Equal(-30, brightness.Angle.Degree, 6);

            VisionSettingManager.VisionSetting.CoordUnit = eCoordUnit.UM;
            // In UM the values are multiplied by 1000 and printed with one decimal: 1.23456
            // becomes 1234.56, which rounds to 1234.6, and -0.5 becomes -500.0.
            Assert.Equal("S(1234.6, -500.0)", result.ConvertMaterialPosition());
        }

        [Fact]
        public void CaliperWidthUsesTheSecondPointOfItsPatternType()
        {
            // The points are chosen so the distances are whole numbers: (0,0) to (3,4) is 5 and
            // (0,0) to (6,8) is 10.
            var caliper = new CaliperResult(new ImagePoint(0, 0), new ImagePoint(5, 0), new ImagePoint(6, 0),
                new LineEquation(1, 0, 0), new LineEquation(1, 0, -5), null, null, 5)
            {
                MaterialPosition = new StaticPoint(0, 0),
                MaterialPositionSecond = new StaticPoint(3, 4),
                MaterialPositionSecond_VI = new StaticPoint(6, 8),
            };

            // The Caliper type measures from MaterialPosition to MaterialPositionSecond, giving
            // sqrt(3² + 4²) = 5.
            caliper.SetWidthMm(ePatternType.Caliper);
            Assert.Equal(5, caliper.WidthMm, 6);

            // The LineWidth type uses MaterialPositionSecond_VI instead, giving sqrt(6² + 8²) =
            // 10.
            caliper.SetWidthMm(ePatternType.LineWidth);
            Assert.Equal(10, caliper.WidthMm, 6);

            // The clone carries the width already computed and gets its own instance of the second
            // VI point.
            var clone = caliper.Clone();
            Assert.Equal(10, clone.WidthMm, 6);
            Assert.NotSame(caliper.MaterialPositionSecond_VI, clone.MaterialPositionSecond_VI);
        }

        [Fact]
        public void PatternResultTextListsPositionsOnlyWhenFound()
        {
            // Activates a one-FOV recipe before the result text is built.
            ActiveRecipe.Create(1);
            var found = Found(eFovId.Fov1,
                new CodeResult("QR", new ImagePoint(1, 2), new ImagePoint(), new Angle(), 1, "ABC"),
                new BlobResult(new ImagePoint(3, 4), null, 12));

            // Each result gives one line, indexed from 0. The BlobResult comes second, so it
            // prints as Position[1]: its image point with two decimals, then its material point.
            string[] lines = found.ToString().Split('\n');
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("Position[1] : I(3.00, 4.00), S(", lines[1]);

            // Clone makes a new Results list but keeps the same result objects in it.
            var clone = found.Clone();
            Assert.NotSame(found.Results, clone.Results);
            Assert.Same(found.Results.First(), clone.Results.First());

            // Once the status is NotFound the text is empty, even though the results are still
            // held.
            clone.Status = eFoundStatus.NotFound;
            Assert.Equal(string.Empty, clone.ToString());
        }
    }
}
