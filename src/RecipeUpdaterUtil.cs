/*
 * Finds recipe data in two ways: by walking a machine vision recipe JSON tree, and by listing
 * recipe or model folders under the application data path. The tree walkers are nested.
 * GetUnitRecipes reads the root's UnitRecipes children, GetSubSysRecipes flattens the
 * SubSysRecipes of every unit, and GetFovRecipes and GetAlignRecipes flatten the matching key of
 * every subsystem. The lists hold the tree's own tokens, so the updaters can change the tree in
 * place through them.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Aurora;
using Aurora.Api;

using Newtonsoft.Json.Linq;

namespace VisionCommon
{
    class RecipeUpdaterUtil
    {
        #region ✨ CONST ✨
        /// <summary>
        /// These property names form the path from the root to UnitRecipes, then SubSysRecipes,
        /// then FovRecipes or AlignRecipes.
        /// </summary>
        const string KEY_UNIT_RECIPES = "UnitRecipes";
        const string KEY_SUB_SYS_RECIPES = "SubSysRecipes";
        const string KEY_FOV_RECIPES = "FovRecipes";
        const string KEY_ALIGN_RECIPES = "AlignRecipes";
        #endregion

        #region ✨ PUBLIC METHOD ✨
        /// <summary>
        /// A subsystem without an AlignRecipes key adds nothing, so an empty list can mean a gap at
        /// any level of the walk.
        /// </summary>
        public static List<JToken> GetAlignRecipes(JToken machineVisionRecipe)
        {
            List<JToken> recipeList = new List<JToken>();

            var subSysRecipes = GetSubSysRecipes(machineVisionRecipe);
            foreach (var recipe in subSysRecipes)
            {
                var recipes = recipe.SelectToken(KEY_ALIGN_RECIPES);
                if (recipes != null)
                {
                    foreach (var innerRecipe in recipes)
                    {
                        recipeList.Add(innerRecipe);
                    }
                }
            }

            return recipeList;
        }

        public static List<JToken> GetFovRecipes(JToken machineVisionRecipe)
        {
            List<JToken> recipeList = new List<JToken>();

            var subSysRecipes = GetSubSysRecipes(machineVisionRecipe);
            foreach (var recipe in subSysRecipes)
            {
                var recipes = recipe.SelectToken(KEY_FOV_RECIPES);
                if (recipes != null)
                {
                    foreach (var innerRecipe in recipes)
                    {
                        recipeList.Add(innerRecipe);
                    }
                }
            }
            return recipeList;
        }

        /// <summary>
        /// Results keep document order; for example, two units with 2 and 3 subsystems give a list
        /// of 5, with the first unit's entries first.
        /// </summary>
        public static List<JToken> GetSubSysRecipes(JToken machineVisionRecipe)
        {
            List<JToken> recipeList = new List<JToken>();

            var unitRecipes = GetUnitRecipes(machineVisionRecipe);
            foreach (var recipe in unitRecipes)
            {
                var recipes = recipe.SelectToken(KEY_SUB_SYS_RECIPES);
                if (recipes != null)
                {
                    foreach (var innerRecipe in recipes)
                    {
                        recipeList.Add(innerRecipe);
                    }
                }
            }

            return recipeList;
        }

        public static List<JToken> GetUnitRecipes(JToken machineVisionRecipe)
        {
            List<JToken> recipeList = new List<JToken>();

            // SelectToken with a plain name reads a direct property of the root; when that
            // property is absent it returns null and the list stays empty.
            var recipes = machineVisionRecipe.SelectToken(KEY_UNIT_RECIPES);
            if (recipes != null)
            {
                foreach (var recipe in recipes)
                {
                    recipeList.Add(recipe);
                }
            }

            return recipeList;
        }

        /// <summary>
        /// Tests whether the token's path ends in a dot followed by key. For key UnitName this
        /// matches a property at UnitRecipes[0].UnitName but not UnitName_02, and never a property
        /// at the root, whose path has no leading dot.
        /// </summary>
        public static bool KeyEquals(JToken jtoken, string key)
        {
            if (jtoken.Path.EndsWith(string.Concat(".", key)))
            {
                return true;
            }

            return false;
        }

        public static List<string> GetDataDirectories(eRecipeModelType recipeModelType)
        {
            switch (recipeModelType)
            {
                case eRecipeModelType.AuroraRecipe:
                    return GetRecipeDirectories();
                case eRecipeModelType.AuroraModel:
                    return GetModelDirectories();
                default:
                    // Unknown model types yield an empty list rather than an error.
                    return new List<string>();
            }
        }

        #endregion

        #region ✨ PRIVATE METHOD ✨  
        static List<string> GetRecipeDirectories()
        {
            string _recipe_path = Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_RECIPE);
            List<string> _dirs_recipe = new List<string>();

            // Recipe folders come from the Recipes array in recipes.json, not from a disk scan:
            // each entry's Name is joined to the recipe path whether or not that folder exists.
            var json = JsonManager.ParseFromFile(Path.Combine(_recipe_path, "recipes.json"));
            if (json != null)
            {
                var tokens = json.SelectToken("Recipes");
                if (tokens != null)
                {
                    foreach (var token in tokens)
                    {
                        var info = token.ToObject<RecipeInfo>();
                        if (info != null)
                        {
                            _dirs_recipe.Add(Path.Combine(_recipe_path, info.Name));
                        }
                    }
                }
            }

            return _dirs_recipe;
        }

        static List<string> GetModelDirectories()
        {
            string _model_path = Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_MODEL);

            List<string> _dirs_model = new List<string>();
            // Directory.GetDirectories throws when the model path is missing. Only subfolders that
            // hold a file named VisionKeys.VisionRecipeKey plus .json are kept.
            var modelDirPaths = Directory.GetDirectories(_model_path);
            foreach (var modelDirPath in modelDirPaths)
            {
                if (File.Exists(Path.Combine(modelDirPath, string.Concat(VisionKeys.VisionRecipeKey, ".json"))))
                {
                    _dirs_model.Add(modelDirPath);
                }
            }

            return _dirs_model;
        }

        #endregion
    }

}
