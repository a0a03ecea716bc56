/*
 * Tests VisionRecipeManager lookups over the unit, subsystem and FOV tree. BuildLookupRecipe fills
 * a two-FOV recipe with calibration, align, reference point, UI position and proc-pattern data at
 * known values. Each test stores that recipe in the recipe, model or ingredient store, depending
 * on the model type, and reads it back through the manager. Missing entries are checked to give
 * null, empty values or error toasts captured from the console.
 */
using System.Collections.Generic;
using System.Linq;
using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    public class VisionRecipeLookupTests
    {
        /// <summary>
        /// The values are chosen so derived points are easy to trace: FOV2 has centre (10,5),
        /// centre offset (1,1) and reference offset (2,0).
        /// </summary>
        private static T BuildLookupRecipe<T>(T def) where T : VisionDef
        {
            TestEnv.BuildRecipe(def, 2);
            def.UnitRecipes[0].UnitName = "Stage";
            var subSys = def.UnitRecipes[0].SubSysRecipes[0];
            subSys.CalRecipe.ThetaOrigin = new StaticPoint(3, 4);
            var align = new AlignRecipe();
            align.AlignOffset.OffsetX = 0.5;
            align.ProcParams.ForceOkEnabled = true;
            subSys.AlignRecipes.Add(align);
            var fov = subSys.FovRecipes[1];
            fov.CalFovRecipe.FovCenter = new StaticPoint(10, 5);
            fov.CalFovRecipe.FovCenterOffset = new StaticPoint(1, 1);
            fov.RefPointRecipe.Offset = new StaticPoint(2, 0);
            fov.MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_2, FovUiPos = eFovUiPos.RC_11 });
            // For FOV2, proc pattern 2 of Align1 points at pattern 7.
            fov.PatternRecipe.ProcPatternInfos.Add(new ProcPatternInfo { ProcPatternId = eProcPatternId.ProcPattern2, ProcId = "Align1", PatternId = 7 });
            return def;
        }

        [Fact]
        public void LooksUpTheActiveRecipe()
        {
            var env = TestEnv.Create();
            var recipe = BuildLookupRecipe(VisionRecipeManager.CreateVisionRecipeDef());
            env.RecipeManager.ActivateRecipe("R1");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            var subSysInfo = VisionRecipeManager.GetSubSysInfo(eUnitId.Unit1, eSubSysId.SubSys1);
            var fov2 = VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov2);
            var subSys = recipe.UnitRecipes[0].SubSysRecipes[0];

            Assert.Equal("Stage", VisionRecipeManager.GetUnitInfos().Single().UnitName);
            // No subsystem name is set in this recipe, and the info reports SubSys1.
            Assert.Equal("SubSys1", subSysInfo.SubSysName);
            Assert.Equal(new[] { "Fov1", "Fov2" }, VisionRecipeManager.GetFovInfos().Select(f => f.FovName).ToArray());
            Assert.Equal("Align1", VisionRecipeManager.GetAlignInfos(subSysInfo).Single().AlignName);
            Assert.Same(subSys.FovRecipes[1].CamRecipe, VisionRecipeManager.GetCamRecipe(fov2));
            Assert.Same(subSys.FovRecipes[1].PatternRecipe, VisionRecipeManager.GetPatternRecipe(subSysInfo, eFovId.Fov2));
            Assert.Same(subSys.CalRecipe, VisionRecipeManager.GetCalRecipe(subSysInfo));
            Assert.Same(subSys.FovRecipes[1].RefPointRecipe, VisionRecipeManager.GetRefPointRecipe(fov2));
            Assert.Same(subSys.InspRecipe, VisionRecipeManager.GetInspRecipe(subSysInfo));
            Assert.Same(subSys.AlignDirectorRecipe, VisionRecipeManager.GetAlignDirectorRecipe(subSysInfo));
            Assert.Same(subSys.SubSysSetupRecipe.CalSetupRecipe, VisionRecipeManager.GetCalSetupRecipe(subSysInfo));
            // The FOV point is the centre plus the centre offset: (10+1, 5+1) = (11, 6), printed
            // with four decimals.
            Assert.Equal("S(11.0000, 6.0000)", VisionRecipeManager.GetFovPoint(fov2).ToString());
            // The reference point adds the reference offset to that: (11+2, 6+0) = (13, 6).
            Assert.Equal("S(13.0000, 6.0000)", VisionRecipeManager.GetRefPoint(fov2).ToString());
            Assert.Equal("S(3.0000, 4.0000)", VisionRecipeManager.GetThetaOrigin(subSysInfo).ToString());
            Assert.Equal(0.5, VisionRecipeManager.GetAlignOffset(eUnitId.Unit1, eSubSysId.SubSys1, eAlignId.Align1).OffsetX);
            Assert.Equal(eFovUiPos.RC_11, VisionRecipeManager.GetFovUiPos(subSys.FovRecipes[1], eDisplayType.Main_2));
            Assert.Equal(eFovId.Fov2, VisionRecipeManager.GetLastFovInfo(subSysInfo).FovId);
            // BuildRecipe casts each FOV index to eCamId, and the two FOVs give CAM1 and CAM2. The
            // ids are sorted because the order is not asserted.
            Assert.Equal(new[] { eCamId.CAM1, eCamId.CAM2 }, VisionRecipeManager.GetCamIds().OrderBy(c => c).ToArray());
            Assert.Equal("SubSys1_Fov2", VisionRecipeManager.GetDisplayName(subSysInfo.SubSysName, fov2.FovName));
            Assert.True(VisionRecipeManager.IsForceOkEnaled(subSysInfo, eAlignId.Align1));
            // Light retry was never enabled on the align recipe.
            Assert.False(VisionRecipeManager.IsLightRetryEnaled(subSysInfo, eAlignId.Align1));

            var proc = VisionRecipeManager.GetProcPatternInfo(fov2, "Align1", eProcPatternId.ProcPattern2);
            Assert.Equal(7, proc.PatternId);
            proc.PatternId = 1;
            // GetProcPatternInfo returns a copy, so changing its PatternId leaves the recipe's
            // entry at 7.
            Assert.Equal(7, subSys.FovRecipes[1].PatternRecipe.ProcPatternInfos[0].PatternId);
        }

        [Fact]
        public void ReadsTheTreeFromTheStoreOfEachMode()
        {
            var env = TestEnv.Create(eRecipeModelType.AuroraModel);
            // Before any model is active, the lookup finds no units.
            Assert.Empty(VisionRecipeManager.GetUnitInfos());
            env.RecipeManager.ActivateModel("M1");
            // In Model mode the recipe is read from the model manager under the active model.
            env.ModelManager.SetModelItem("M1", VisionKeys.VisionRecipeKey, BuildLookupRecipe(VisionRecipeManager.CreateVisionModelDef()));
            Assert.Equal("Stage", VisionRecipeManager.GetUnitName(eUnitId.Unit1));

            env = TestEnv.Create(eRecipeModelType.AuroraIngredient);
            var ingredient = env.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey);
            ingredient.SetIngredientItem("I1", BuildLookupRecipe(VisionRecipeManager.CreateVisionIngredientDef()));
            // An ingredient item is not seen until it is activated.
            Assert.Empty(VisionRecipeManager.GetFovInfos());
            ingredient.ActivateItem("I1");
            Assert.Equal(2, VisionRecipeManager.GetFovCnt(eUnitId.Unit1, eSubSysId.SubSys1));
        }

        [Fact]
        public void MissingItemsGiveNullEmptyOrAToast()
        {
            var env = TestEnv.Create();
            env.RecipeManager[VisionKeys.VisionRecipeKey] = BuildLookupRecipe(VisionRecipeManager.CreateVisionRecipeDef());
            var subSysInfo = VisionRecipeManager.GetSubSysInfo(eUnitId.Unit1, eSubSysId.SubSys1);

            // A missing subsystem, FOV or align gives null, a missing unit name gives an empty
            // string, and force-OK on a missing align is false.
            Assert.Null(VisionRecipeManager.GetSubSysInfo(eUnitId.Unit1, eSubSysId.SubSys2));
            Assert.Null(VisionRecipeManager.GetFovRecipe(eUnitId.Unit1, eSubSysId.SubSys1, eFovId.Fov3));
            Assert.Null(VisionRecipeManager.GetAlignOffset(eUnitId.Unit1, eSubSysId.SubSys1, eAlignId.Align2));
            Assert.Equal(string.Empty, VisionRecipeManager.GetUnitName(eUnitId.Unit2));
            Assert.False(VisionRecipeManager.IsForceOkEnaled(subSysInfo, eAlignId.Align2));

            ProcPatternInfo wrongProc = null, wrongFov = null;
            string output = StaticState.CaptureConsole(() =>
            {
                wrongProc = VisionRecipeManager.GetProcPatternInfo(subSysInfo, eFovId.Fov2, "Align2", eProcPatternId.ProcPattern2);
                wrongFov = VisionRecipeManager.GetProcPatternInfo(subSysInfo, eFovId.Fov4, "Align1", 1);
            });
            Assert.Null(wrongProc);
            Assert.Null(wrongFov);
            // Each miss returns null and shows an error toast naming the subsystem, FOV and proc
            // pattern.
            Assert.Contains("[ErrorToast] [SubSys1][Fov2][ProcPattern2] Not Found in ProcPatternInfos.", output);
            Assert.Contains("[ErrorToast] [SubSys1][Fov4][ProcPattern2] Not Found in ProcPatternInfos.", output);

            var fovIds = new List<eFovId> { eFovId.Fov3, eFovId.Fov1, eFovId.Fov2 };
            // GetFovIdPairs sorts the list it is given in place, then pairs each FOV with every
            // later one, so three ids give 1_2, 1_3 and 2_3.
            Assert.Equal(new[] { eFovIdPair.Fov1_2, eFovIdPair.Fov1_3, eFovIdPair.Fov2_3 }, VisionRecipeManager.GetFovIdPairs(fovIds).ToArray());
            Assert.Equal(new[] { eFovId.Fov1, eFovId.Fov2, eFovId.Fov3 }, fovIds.ToArray());
            // Two ids give one pair, with the lower id first.
            Assert.Equal(new[] { eFovIdPair.Fov2_4 }, VisionRecipeManager.GetFovIdPairs(new List<eFovId> { eFovId.Fov4, eFovId.Fov2 }).ToArray());
            // Braces in a name are kept as they are, and the two parts are joined by an
            // underscore.
            Assert.Equal("Top{1}_Fov1", VisionRecipeManager.GetDisplayName("Top{1}", "Fov1"));
        }
    }
}
