/*
 * Tests RecipeFileManager.SaveVisionRecipe in each store mode. Each saved recipe is read back
 * through a fresh store instance, so the asserts see what reached disk and not the live objects.
 * Saving writes nothing when no model or ingredient item is active. A round trip keeps point
 * types, angles, coordinate systems and the FOV/align renumbering of the loaded lists.
 */
using System.IO;
using System.Linq;
using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    public class RecipeSaveTests
    {
        [Fact]
        public void SavesTheActiveModelAndIngredientItem()
        {
            var env = TestEnv.Create(eRecipeModelType.AuroraModel);
            env.RecipeManager.ActivateModel("M1");
            // The model must be active before saving; the next test stores an item without
            // activating it and finds no file.
            env.ModelManager.SetModelItem("M1", VisionKeys.VisionRecipeKey, TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionModelDef(), 2));
            RecipeFileManager.SaveVisionRecipe();
            // A new ModelManager reads from disk. RegisterItem tells it to deserialize the key as
            // VisionModelDef before ModelItem is asked for M1.
            var models = new ModelManager();
            models.RegisterItem(VisionKeys.VisionRecipeKey, typeof(VisionModelDef));
            var model = (VisionModelDef)models.ModelItem("M1", VisionKeys.VisionRecipeKey);
            Assert.Equal(eCamId.CAM2, model.GetCamRecipe(eUnitId.Unit1, eSubSysId.SubSys1, eFovId.Fov2).CamId);

            env = TestEnv.Create(eRecipeModelType.AuroraIngredient);
            var ingredient = env.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey);
            // Three FOVs this time, so the count of 3 after reloading cannot come from the two-FOV
            // recipe of the model case.
            ingredient.SetIngredientItem("I1", TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionIngredientDef(), 3));
            ingredient.ActivateItem("I1");
            RecipeFileManager.SaveVisionRecipe();
            var reloaded = new IngredientsManager().Ingredient(VisionKeys.VisionRecipeKey);
            // The item type is set before activation so that the loaded item can be cast to
            // VisionIngredientDef.
            reloaded.ItemType = typeof(VisionIngredientDef);
            reloaded.ActivateItem("I1");
            Assert.Equal(3, ((VisionIngredientDef)reloaded.IngredientItem("I1")).GetFovInfos().Count);
        }

        [Fact]
        public void NothingIsWrittenWithoutAnActiveModelOrItem()
        {
            var env = TestEnv.Create(eRecipeModelType.AuroraModel);
            // The item is stored but M1 is never activated, so the save leaves no file at the
            // model's item path.
            env.ModelManager.SetModelItem("M1", VisionKeys.VisionRecipeKey, new VisionModelDef());
            RecipeFileManager.SaveVisionRecipe();
            Assert.False(File.Exists(ModelManager.GetItemPath("M1", VisionKeys.VisionRecipeKey)));

            env = TestEnv.Create(eRecipeModelType.AuroraIngredient);
            // Same rule for ingredients: I1 is stored but not activated, so nothing is written.
            env.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey).SetIngredientItem("I1", new VisionIngredientDef());
            RecipeFileManager.SaveVisionRecipe();
            Assert.False(File.Exists(Ingredient.GetItemPath(VisionKeys.VisionRecipeKey, "I1")));
        }

        [Fact]
        public void RoundTripKeepsPointsAnglesCoordSystemsAndNumbering()
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            var subSys = recipe.UnitRecipes[0].SubSysRecipes[0];
            subSys.SubSysName = "Top";
            // Rotation of 90°, Y flipped and two axes set to Minus, so that the round trip can be
            // checked against non-default values.
            subSys.CalRecipe.CoordSystem = new CoordSystem(Angle.CreateWithDegree(90), eFlipY.True, eDirection.Minus, eDirection.Minus);
            subSys.AlignRecipes.Add(new AlignRecipe());
            var fov = subSys.FovRecipes[1];
            fov.CalFovRecipe.FovCenter = new StaticPoint(10.5, -2);
            fov.CalFovRecipe.ErrRotationX = Angle.CreateWithDegree(30);
            fov.FovSetupRecipe.AutoFocusRecipe = new AutoFocusRecipe { SharpnessRoi = new ROI(5, 6, 7, 8) };
            env.RecipeManager.ActivateRecipe("R1");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            RecipeFileManager.SaveVisionRecipe();

            var store = new RecipeManager();
            store.RegisterItem(VisionKeys.VisionRecipeKey, typeof(VisionRecipeDef));
            // Activating R1 on the new store loads the recipe file written by the save above.
            store.ActivateRecipe("R1");
            var loadedSubSys = ((VisionRecipeDef)store[VisionKeys.VisionRecipeKey]).UnitRecipes[0].SubSysRecipes[0];
            var loadedFov = loadedSubSys.FovRecipes[1];

            Assert.Equal("Top", loadedSubSys.SubSysName);
            // The coordinate system compares equal after loading. Its 90° rotation reads back as
            // π/2 rad to 9 decimals.
            Assert.Equal(subSys.CalRecipe.CoordSystem, loadedSubSys.CalRecipe.CoordSystem);
            Assert.Equal(System.Math.PI / 2, loadedSubSys.CalRecipe.CoordSystem.RotationX.Radian, 9);
            // The concrete StaticPoint type survives, and ToString prints it as S(x, y) with four
            // decimals.
            Assert.IsType<StaticPoint>(loadedFov.CalFovRecipe.FovCenter);
            Assert.Equal("S(10.5000, -2.0000)", loadedFov.CalFovRecipe.FovCenter.ToString());
            Assert.Equal(30, loadedFov.CalFovRecipe.ErrRotationX.Degree, 9);
            Assert.Equal(8, loadedFov.FovSetupRecipe.AutoFocusRecipe.SharpnessRoi.Height);

            // The loaded lists still renumber. Adding a FOV and removing the first leaves two FOVs
            // renumbered Fov1/Fov2, with default names following the ids, and the align added
            // after loading becomes Align2.
            loadedSubSys.FovRecipes.Add(new FovRecipe());
            loadedSubSys.AlignRecipes.Add(new AlignRecipe());
            loadedSubSys.FovRecipes.RemoveAt(0);
            Assert.Equal(new[] { "Fov1:Fov1", "Fov2:Fov2" }, loadedSubSys.FovRecipes.Select(f => f.FovId + ":" + f.FovName).ToArray());
            Assert.Equal(eAlignId.Align2, loadedSubSys.AlignRecipes[1].AlignId);
        }
    }
}
