using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    public class RecipeFileTests
    {
        [Fact]
        public void SavedRecipeLoadsBackWithSameTree()
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            env.RecipeManager.ActivateRecipe("R1");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;

            RecipeFileManager.SaveVisionRecipe();

            var reloaded = new RecipeManager();
            reloaded.RegisterItem(VisionKeys.VisionRecipeKey, typeof(VisionRecipeDef));
            reloaded.ActivateRecipe("R1");
            var loaded = (VisionRecipeDef)reloaded[VisionKeys.VisionRecipeKey];

            var unit = Assert.Single(loaded.UnitRecipes);
            Assert.Equal(eUnitId.Unit1, unit.UnitId);
            var subSys = Assert.Single(unit.SubSysRecipes);
            Assert.Equal(eSubSysId.SubSys1, subSys.SubSysId);
            Assert.Equal(new[] { eFovId.Fov1, eFovId.Fov2 }, new[] { subSys.FovRecipes[0].FovId, subSys.FovRecipes[1].FovId });
            Assert.Equal(eCamId.CAM2, subSys.FovRecipes[1].CamRecipe.CamId);
        }
    }
}
