/*
 * Central naming and path rules for pattern storage, plus pattern-type classification. The global
 * UseCamPattern setting picks between two layouts: patterns under the active recipe, model or
 * ingredient folder, or one camera-wide root under VisionRootDataPath. The per-pattern subfolders
 * come from PatternIndex, which follows the same flag, so root and folder chain stay consistent.
 * The Is... predicates are fixed sets of pattern types that say which features a type supports.
 */
using Aurora;
using Aurora.Api;
using Aurora.Api.DataType;
using System.IO;

namespace VisionCommon
{
    public class PatternConstants
    {
        public const string DIR_NAME_CONFIG_RECIPE = "_config_recipe";
        public const string DIR_NAME_CONFIG_MODEL = "_config_model";
        public const string DIR_NAME_CONFIG_INGREDIENT = "_config_ingredient";
        public const string DIR_NAME_CONFIG_VISION = "_config_vision";
        public const string DIR_NAME_PATTERN = "Pattern";
        public const string FILE_NAME_PATTERN = "Pattern";
        public const string FILE_NAME_PATTERN_INFO = "PatternInfo.json";

        public const int MAIN_PATTERN_INDEX = 0;
        public const int FOV_PATTERN_COUNT = 20;
        public const int CAM_PATTERN_COUNT = 20;
        public const int SUB_PATTERN_COUNT = 5;

        /// <summary>
        /// Sub id 0 is the main pattern; any other sub id, including a negative one, counts as a
        /// sub pattern.
        /// </summary>
        public static bool IsMainPattern(PatternIndex patternIndex)
        {
            return patternIndex.PatternSubId == MAIN_PATTERN_INDEX;
        }

        public static bool IsSubPattern(PatternIndex patternIndex)
        {
            return !IsMainPattern(patternIndex);
        }

        public static string GetPatternDirPath(PatternInfo patternInfo)
        {
            PatternIndex patternIndex = patternInfo.GetPatternIndex();
            // Example with UseCamPattern false and unit 1, sub-system 2, FOV 3, pattern 4: <recipe
            // folder>/Pattern/1/2/3/4. With it true and camera 5:
            // <VisionRootDataPath>/Pattern/5/4.
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return Path.Combine(GetCurrentRecipePatternRootPath(), patternInfo.GetPatternDirectoryPath());
            else
                return Path.Combine(GetPatternRootPath(patternInfo), patternInfo.GetPatternDirectoryPath());
        }

        /// <summary>
        /// Camera-layout example for camera 5, pattern 4, sub id 2:
        /// &lt;VisionRootDataPath&gt;/Pattern/5/4/2/PatternInfo.json.
        /// </summary>
        public static string GetSubPatternInfoFilePath(PatternInfo patternInfo)
        {
            return Path.Combine(GetSubPatternDirPath(patternInfo), FILE_NAME_PATTERN_INFO);
        }

        public static string GetSubPatternDirPath(PatternInfo patternInfo)
        {
            return Path.Combine(
                GetPatternRootPath(patternInfo),
                patternInfo.GetSubPatternDirectoryPath());
        }

        public static string GetPatternRootPath(PatternInfo patternInfo)
        {
            PatternIndex patternIndex = patternInfo.GetPatternIndex();
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return GetCurrentRecipePatternRootPath();
            else
                return GetCamPatternRootPath();
        }

        /// <summary>
        /// Used by both branches that do not use the camera root; the recipe folder itself is
        /// resolved by GetCurrentRecipeFilePath.
        /// </summary>
        public static string GetCurrentRecipePatternRootPath()
        {
            return Path.Combine(GetCurrentRecipeFilePath(), PatternConstants.DIR_NAME_PATTERN);
        }

        public static string GetCurrentRecipeFilePath()
        {
            var visionSetting = VisionSettingManager.VisionSetting;
            // The recipe folder depends on RecipeModelType, and each choice sits below
            // ApplicationExt.DataPath. It is the activated model name under _config_model, the
            // fixed VisionRecipeKey under _config_ingredient, or by default the active recipe name
            // under _config_recipe.
            if (visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                return PatternConstants.GetModelFilePath(((IRecipeEntry)VisionEnv.AuroraEnv.RecipeManager).ActivatedModelName());
            }
            else if (visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
                return PatternConstants.GetIngredientFilePath(VisionKeys.VisionRecipeKey);

            return PatternConstants.GetRecipeFilePath(PatternConstants.GetCurrentRecipeName());
        }

        public static string GetRecipeFilePath(string recipeName)
        {
            return Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_RECIPE, recipeName);
        }

        public static string GetCurrentRecipeName()
        {
            return ((IRecipeEntry)VisionEnv.AuroraEnv.RecipeManager).ActivatedRecipe().Name;
        }

        public static string GetModelFilePath(string modelName)
        {
            return Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_MODEL, modelName);
        }

        public static string GetIngredientFilePath(string ingredientName)
        {
            return Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_INGREDIENT, ingredientName);
        }

        /// <summary>
        /// In the shown code this root is chosen only when UseCamPattern is true, so every camera's
        /// patterns share one folder regardless of the active recipe.
        /// </summary>
        public static string GetCamPatternRootPath()
        {
            return Path.Combine(new string[] { VisionEnv.VisionRootDataPath, PatternConstants.DIR_NAME_PATTERN });
        }

        /// <summary>
        /// Only ImageModelFinder and PatternMatching qualify; ShapeModelFinder does not, although
        /// it counts as a model finder below.
        /// </summary>
        public static bool IsFixturePatternType(ePatternType patternType)
        {
            if (patternType == ePatternType.ImageModelFinder ||
                patternType == ePatternType.PatternMatching)
                return true;

            return false;
        }

        public static bool IsMultiPatternType(ePatternType patternType)
        {
            if (patternType == ePatternType.MultiLineFinder ||
                patternType == ePatternType.MultiOcr)
                return true;

            return false;
        }

        /// <summary>
        /// Ocr supports sub patterns but MultiOcr does not. LineIntersection is absent here yet
        /// present in IsForceOkSupport.
        /// </summary>
        public static bool IsSubPatternSupport(ePatternType patternType)
        {
            if (patternType == ePatternType.ImageModelFinder ||
                patternType == ePatternType.ShapeModelFinder ||
                patternType == ePatternType.PatternMatching ||
                patternType == ePatternType.LineFinder ||
                patternType == ePatternType.Ocr)
                return true;

            return false;
        }

        public static bool IsForceOkSupport(ePatternType patternType)
        {
            if (patternType == ePatternType.ImageModelFinder ||
                patternType == ePatternType.ShapeModelFinder ||
                patternType == ePatternType.PatternMatching ||
                patternType == ePatternType.LineFinder ||
                patternType == ePatternType.LineIntersection)
                return true;

            return false;
        }

        /// <summary>
        /// Only LineIntersection and LineWidth count as pattern blocks.
        /// </summary>
        public static bool IsPatternBlock(ePatternType patternType)
        {
            if (patternType == ePatternType.LineIntersection ||
                patternType == ePatternType.LineWidth)
                return true;

            return false;
        }

        public static bool IsModelFinder(ePatternType patternType)
        {
            if (patternType == ePatternType.ImageModelFinder ||
                patternType == ePatternType.ShapeModelFinder
                )
                return true;

            return false;
        }
    }
}
