/*
 * Persists the active vision recipe through the Aurora environment, choosing the storage path from
 * the loaded vision setting's recipe model type. Model and ingredient modes save the currently
 * activated entry back under the vision recipe key, and any other mode saves the recipe item
 * directly.
 */
using Aurora.Api;
using System.Windows.Media.Effects;

namespace VisionCommon
{
    public static class RecipeFileManager
    {
        private static Logger _Logger = new Logger("RecipeFileManager");

        /// <summary>
        /// VisionSettingManager.VisionSetting must be loaded before this runs, since its
        /// RecipeModelType is read without a null check.
        /// </summary>
        public static void SaveVisionRecipe()
        {
            VisionSetting visionSetting = VisionSettingManager.VisionSetting;

            if (visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                string currentModelName = VisionEnv.AuroraEnv.RecipeManager.ActivatedModelName();

                // With no activated model nothing is saved; the error is only logged.
                if (currentModelName != null)
                {
                    VisionEnv.AuroraEnv.ModelManager.SaveModelItem(currentModelName, VisionKeys.VisionRecipeKey,
                    VisionEnv.AuroraEnv.ModelManager.ModelItem(currentModelName, VisionKeys.VisionRecipeKey));
                }
                else
                {
                    _Logger.FuncE("currentModelName is null.");
                }
            }
            else if (visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
            {
                var ingredient = VisionEnv.AuroraEnv.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey);
                string activatedItemName = ingredient.ActivatedItemName();

                if (activatedItemName != null)
                {
                    // The activated item is fetched and handed straight back to SaveIngredient
                    // under the same name.
                    var ingredientItem = ingredient.IngredientItem(activatedItemName);

                    ingredient.SaveIngredient(activatedItemName, ingredientItem);
                }
                else
                {
                    _Logger.FuncE("activatedItemName is null.");
                }
            }
            else
            {
                string currentRecipeName = VisionEnv.AuroraEnv.RecipeManager.ActivatedRecipe();
                VisionEnv.AuroraEnv.RecipeManager.SaveRecipeItem(VisionKeys.VisionRecipeKey);
            }
        }
    }
}
