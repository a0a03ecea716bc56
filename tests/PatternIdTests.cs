/*
 * Exercises pattern identity: how a PatternIndex formats its id, prefix and folders, how it
 * compares, how PatternInfo clones and serializes, how pattern folders depend on the recipe store
 * and camera mode, plus the pattern-type predicates, description text and nearest-point matching.
 * PatternEnv.Create builds the host environment and sets the static UseCamPattern flag. Most tests
 * call it first and then flip that flag or a camera id mid-test, because PatternIndex and the
 * folder helpers read this shared state when called rather than when constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aurora;
using Newtonsoft.Json;
using Xunit;
using T = VisionCommon.ePatternType;

namespace VisionCommon.Tests
{
    /// <summary>
    /// The host's set-up for the pattern tests: a recipe with two FOVs (Fov1 on CAM1, Fov2 on
    /// CAM2) in the store of the given mode, activated as R1, M1 or I1.
    /// </summary>
    internal static class PatternEnv
    {
        /// <summary>
        /// Built anew on each read: Unit1/SubSys1/Fov2 with short display names.
        /// </summary>
        public static FovInfo Fov2 => new FovInfo(eUnitId.Unit1, "U1", eSubSysId.SubSys1, "S1", eFovId.Fov2, "F2");

        /// <summary>
        /// Defaults to recipe mode with camera patterns off, which gives the per-FOV id layout
        /// checked below.
        /// </summary>
        public static AuroraEnvironment Create(eRecipeModelType mode = eRecipeModelType.AuroraRecipe, bool camPattern = false)
        {
            var env = TestEnv.Create(mode);
            // UseCamPattern is a static setting. Assigning it on every call clears whatever value
            // an earlier test left behind.
            VisionSettingManager.VisionSetting.UseCamPattern = camPattern;
            if (mode == eRecipeModelType.AuroraModel)
            {
                env.RecipeManager.ActivateModel("M1");
                // The model is activated before its item is stored. BuildRecipe(…, 2) gives the
                // two FOVs named in the summary.
                env.ModelManager.SetModelItem("M1", VisionKeys.VisionRecipeKey, TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionModelDef(), 2));
            }
            else if (mode == eRecipeModelType.AuroraIngredient)
            {
                var ingredient = env.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey);
                // In ingredient mode the recipe is an item of the VisionRecipeKey ingredient,
                // stored as I1 and only then activated.
                ingredient.SetIngredientItem("I1", TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionIngredientDef(), 2));
                ingredient.ActivateItem("I1");
            }
            else
            {
                // Same order as the other branches: activate R1 first, then store the recipe under
                // VisionRecipeKey.
                env.RecipeManager.ActivateRecipe("R1");
                env.RecipeManager[VisionKeys.VisionRecipeKey] = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            }
            return env;
        }
    }

    public class PatternIdTests
    {
        [Fact]
        public void PatternIndexFormatsIdsAndFoldersPerMode()
        {
            PatternEnv.Create();
            // Pattern id 3, sub id 1 on Fov2. In FOV mode the id is unit_subsys_fov_id_sub, with
            // each enum taken by position: Unit1→0, SubSys1→0, Fov2→1, giving 0_0_1_3_1.
            var index = new PatternIndex(PatternEnv.Fov2, "F2", 3, 1);
            // The camera is not passed in. It comes from the recipe's camera entry for Fov2, which
            // is CAM2.
            Assert.Equal(eCamId.CAM2, index.CamId);
            Assert.Equal("0_0_1_3_1", $"{index}");
            // The prefix drops the sub id but keeps the trailing separator, so it can be matched
            // against the ids of every sub pattern of id 3.
            Assert.Equal("0_0_1_3_", index.GetPatternIdPrefix());
            // The pattern folder is one directory level per id part without the sub id. The
            // sub-pattern folder adds the sub id as one more level.
            Assert.Equal(Path.Combine("0", "0", "1", "3"), index.GetPatternDirectoryPath());
            Assert.Equal(Path.Combine("0", "0", "1", "3", "1"), index.GetSubPatternDirectoryPath());

            // Flipping the mode on the same index changes its output at once. The unit/subsys/fov
            // parts collapse into the camera part (CAM2→1), so the id becomes 1_3_1 and the prefix
            // is just 1_.
            VisionSettingManager.VisionSetting.UseCamPattern = true;
            Assert.Equal("1_3_1", $"{index}");
            Assert.Equal("1_", index.GetPrefix());
            Assert.Equal(Path.Combine("1", "3", "1"), index.GetSubPatternDirectoryPath());
        }

        [Fact]
        public void PatternIndexEqualityAndFixtureIndex()
        {
            PatternEnv.Create();
            var index = new PatternIndex(PatternEnv.Fov2, "F2", 3, 1);
            // Typed as object so that the Equals(object) override is exercised. It is built from
            // bare ids rather than a FovInfo, yet it is expected to equal the other index.
            object same = new PatternIndex(eUnitId.Unit1, eSubSysId.SubSys1, eFovId.Fov2, 3, 1);
            Assert.True(same.Equals(index));
            // A single entry shows that GetHashCode agrees with Equals for the two indexes.
            Assert.Single(new HashSet<object> { index, same });
            Assert.False(index.Equals(new PatternIndex(PatternEnv.Fov2, "F2", 3, 2)));

            // The fixture index swaps the pattern id for 7 and keeps the FOV and sub id
            // (0_0_1_7_1). The next assert shows the source index still holds id 3.
            var fixture = FixtureSetting.GetFixturePatternIndex(index, 7);
            Assert.Equal("0_0_1_7_1", fixture.ToString());
            Assert.Equal(3, index.PatternId);

            // In camera mode the views of one camera share their ids.
            VisionSettingManager.VisionSetting.UseCamPattern = true;
            // After Fov1 is moved onto CAM2, an index for Fov1 equals the Fov2 index, because in
            // camera mode identity is the camera plus the ids.
            VisionRecipeManager.GetCamRecipe(eUnitId.Unit1, eSubSysId.SubSys1, eFovId.Fov1).CamId = eCamId.CAM2;
            Assert.Equal(index, new PatternIndex(eUnitId.Unit1, eSubSysId.SubSys1, eFovId.Fov1, 3, 1));
        }

        [Fact]
        public void PatternInfoClonesComparesByIndexAndSavesWithoutIndex()
        {
            PatternEnv.Create();
            // With only the pattern id given, the sub id defaults to 0, as the assert on the
            // original after cloning confirms.
            var info = new PatternInfo { PatternName = "mark", PatternType = ePatternType.PatternMatching, PatternIndex = new PatternIndex(PatternEnv.Fov2, "F2", 3) };
            info.FixtureSetting.Pattern1 = 2;

            // Clone is deep: the PatternIndex, FixtureSetting and Thumbnail of the copy are
            // separate objects, so changing the clone leaves the original at sub id 0 and Pattern1
            // = 2.
            var clone = (PatternInfo)info.Clone();
            clone.PatternIndex.PatternSubId = 1;
            clone.FixtureSetting.Pattern1 = 5;
            Assert.Equal(0, info.PatternIndex.PatternSubId);
            Assert.Equal(2, info.FixtureSetting.Pattern1);
            Assert.NotSame(info.Thumbnail, clone.Thumbnail);
            // PatternInfo equality uses the index alone. The clone differs only in sub id and is
            // unequal, while an info with another name and an empty FOV name but the same index is
            // equal.
            Assert.NotEqual(info, clone);
            Assert.Equal(info, new PatternInfo { PatternName = "other", PatternIndex = new PatternIndex(PatternEnv.Fov2, "", 3) });

            // PatternIndex is left out of the JSON, so a loaded PatternInfo has a null index until
            // the caller assigns one. Name, type and fixture settings do round-trip.
            string json = JsonConvert.SerializeObject(info);
            Assert.DoesNotContain("PatternIndex", json);
            var loaded = JsonConvert.DeserializeObject<PatternInfo>(json);
            Assert.Null(loaded.PatternIndex);
            Assert.Equal(("mark", ePatternType.PatternMatching, 2), (loaded.PatternName, loaded.PatternType, loaded.FixtureSetting.Pattern1));
        }

        [Fact]
        public void PatternFoldersFollowRecipeModelTypeAndCameraMode()
        {
            // Rebuilds the environment for one mode, checks that the info file is PatternInfo.json
            // inside the sub-pattern folder, and returns the pattern folder relative to DataPath.
            // The +1 strips the separator after DataPath.
            string Folder(eRecipeModelType mode, bool camPattern)
            {
                PatternEnv.Create(mode, camPattern);
                var info = new PatternInfo { PatternIndex = new PatternIndex(PatternEnv.Fov2, "F2", 3, 1) };
                Assert.Equal(Path.Combine(PatternConstants.GetSubPatternDirPath(info), "PatternInfo.json"), PatternConstants.GetSubPatternInfoFilePath(info));
                return PatternConstants.GetPatternDirPath(info).Substring(ApplicationExt.DataPath.Length + 1);
            }

            // Recipe and model modes store patterns under the active item's name (R1, M1).
            // Ingredient mode uses the ingredient key folder, not item I1.
            Assert.Equal(Path.Combine("_config_recipe", "R1", "Pattern", "0", "0", "1", "3"), Folder(eRecipeModelType.AuroraRecipe, false));
            Assert.Equal(Path.Combine("_config_model", "M1", "Pattern", "0", "0", "1", "3"), Folder(eRecipeModelType.AuroraModel, false));
            Assert.Equal(Path.Combine("_config_ingredient", "VisionRecipe", "Pattern", "0", "0", "1", "3"), Folder(eRecipeModelType.AuroraIngredient, false));
            // In camera mode, patterns live in the shared _config_vision folder keyed by camera,
            // whatever the recipe model type.
            Assert.Equal(Path.Combine("_config_vision", "Pattern", "1", "3"), Folder(eRecipeModelType.AuroraModel, true));
        }

        [Fact]
        public void PatternTypeRules()
        {
            // Lists every enum value the rule accepts, in declaration order. The expected arrays
            // are therefore complete and ordered, so a newly accepted type must be added to them.
            T[] Types(Func<T, bool> rule) => Enum.GetValues(typeof(T)).Cast<T>().Where(rule).ToArray();

            Assert.Equal(new[] { T.ImageModelFinder, T.PatternMatching }, Types(PatternConstants.IsFixturePatternType));
            Assert.Equal(new[] { T.MultiLineFinder, T.MultiOcr }, Types(PatternConstants.IsMultiPatternType));
            Assert.Equal(new[] { T.ImageModelFinder, T.ShapeModelFinder, T.PatternMatching, T.LineFinder, T.Ocr }, Types(PatternConstants.IsSubPatternSupport));
            Assert.Equal(new[] { T.ImageModelFinder, T.ShapeModelFinder, T.PatternMatching, T.LineFinder, T.LineIntersection }, Types(PatternConstants.IsForceOkSupport));
            Assert.Equal(new[] { T.LineIntersection, T.LineWidth }, Types(PatternConstants.IsPatternBlock));
            Assert.Equal(new[] { T.ImageModelFinder, T.ShapeModelFinder }, Types(PatternConstants.IsModelFinder));
        }

        [Fact]
        public void PatternDescriptionAndNearestPoints()
        {
            PatternEnv.Create(camPattern: true);
            var info = new PatternInfo { PatternType = ePatternType.LineFinder, Description = "edge", PatternIndex = new PatternIndex(PatternEnv.Fov2, "F2", 4) };
            // Format: [CP] in camera mode or [FP] in FOV mode, then pattern id, type name and
            // description, joined by underscores. The mode is read at call time.
            Assert.Equal("[CP]_4_LineFinder_edge", PatternUtil.GetPatternDescription(info));
            VisionSettingManager.VisionSetting.UseCamPattern = false;
            Assert.Equal("[FP]_4_LineFinder_edge", PatternUtil.GetPatternDescription(info));

            var measured = new List<ImagePoint> { new ImagePoint(0, 0), new ImagePoint(10, 0), new ImagePoint(100, 100), new ImagePoint(5, 1) };
            // Worked: (0,0) is 1 from (0,1) and about 10.05 from (10,1) → 1; (10,0) is 1 from
            // (10,1) → 0; (100,100) is beyond 5 → -1; (5,1) is exactly 5 from both → the first, 0.
            var reference = new List<ImagePoint> { new ImagePoint(10, 1), new ImagePoint(0, 1) };
            // Within the tolerance (inclusive) the nearest reference; -1 when none; the first on a tie.
            Assert.Equal(new[] { 1, 0, -1, 0 }, PatternUtil.GetNearestPointIndex(measured, reference, 5.0));
            // The result has one entry per measured point, so no measured points give an empty
            // result.
            Assert.Empty(PatternUtil.GetNearestPointIndex(new List<ImagePoint>(), reference, 5.0));
        }
    }
}
