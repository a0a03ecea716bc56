/*
 * Moves each saved vision recipe JSON file up or down to the recipe version the software expects.
 * Run goes through the data directories, loads each recipe file and works on a deep copy. It steps
 * that copy one tenth of a version at a time and lets every Updater subclass found by reflection
 * transform the JSON at each step. The untouched original is saved to a timestamped backup before
 * the updated copy overwrites the main file. Files already at the current version, unreadable
 * files, failed updates and failed backups are skipped.
 */
using Aurora.Api;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace VisionCommon
{
    public static class RecipeUpdater
    {
        private const string KEY_UNIT_RECIPES = "UnitRecipes";
        private const string KEY_SUB_SYS_RECIPES = "SubSysRecipes";
        private const string KEY_FOV_RECIPES = "FovRecipes";
        private const string KEY_ALIGN_RECIPES = "AlignRecipes";

        private static Logger _logger = new Logger("RecipeUpdater");

        public static int Run(eRecipeModelType recipeModelType)
        {
            List<string> dataDirectories = RecipeUpdaterUtil.GetDataDirectories(recipeModelType);
            List<Updater> updaters = GetRecipeUpdaters();

            foreach (string dir in dataDirectories)
            {
                var recipeFilePath = System.IO.Path.Combine(dir, VisionKeys.VisionRecipeKey + ".json");
                if (File.Exists(recipeFilePath))
                {
                    var recipe = JsonManager.ParseFromFile(recipeFilePath);
                    // A file that exists but cannot be parsed is logged and skipped, and the other
                    // directories still run.
                    if (recipe == null)
                    {
                        _logger.E("Read recipe file error : " + recipeFilePath);
                        continue;
                    }
                    // The updaters change only the copy, so the original tree stays as loaded and
                    // can be written to the backup.
                    JToken transformed = recipe.DeepClone();

                    // A recipe without a readable Version is stamped with the initial version, so
                    // the upgrade starts from that version.
                    SetInitialVersion(transformed);

                    var version = GetRecipeVersion(transformed);
                    if (IsUpdatable(version) == false)
                        continue;

                    // Update returns nonzero only when the version equals the current one exactly,
                    // and IsUpdatable has already skipped such files.
                    int ret = Update(transformed, version, VisionDef.RECIPE_VERSION_CURRENT, updaters);
                    if (ret != 0)
                        continue;

                    // The backup is written before the main file is overwritten, so the pre-update
                    // content survives a failed save; without a backup the file is left as it is.
                    if (SaveBackupFile(recipe, version, dir) != 0)
                        continue;

                    // The result of this save is not checked, and Run returns 0 in every case.
                    SaveUpdateFile(transformed, dir);
                }
            }
            return 0;
        }

        /// <summary>
        /// Gathers every subclass of Updater in this assembly and creates one instance of each
        /// through its public parameterless constructor. Subclasses without such a constructor are
        /// left out, and the order follows the order in which the assembly lists its types.
        /// </summary>
        private static List<Updater> GetRecipeUpdaters()
        {
            List<Updater> updaters = new List<Updater>();
            Type updaterType = typeof(Updater);
            Type[] asmTypes;
            try
            {
                asmTypes = Assembly.GetExecutingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // On a runtime without WPF the UI types cannot load; the updaters are among the
                // types that can.
                asmTypes = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type t in asmTypes)
            {
                // IsSubclassOf, unlike IsAssignableFrom, does not load the fields of the types
                // that hold WPF controls.
                if (t.IsSubclassOf(updaterType))
                {
                    var constructorInfo = t.GetConstructor(new Type[] { });
                    if (constructorInfo != null)
                    {
                        updaters.Add((Updater)constructorInfo.Invoke(new object[] { }));
                    }
                }
            }
            return updaters;
        }

        private static void SetInitialVersion(JToken machineRecipe)
        {
            // GetRecipeVersion returns 0.0 both when Version is missing and when it cannot be
            // read, so both cases get the initial version.
            if (GetRecipeVersion(machineRecipe) == 0.0)
                SetRecipeVersion(machineRecipe, VisionDef.RECIPE_VERSION_INITIAL);
        }

        private static bool IsUpdatable(double machineRecipeVersion)
        {
            // A version within 0.01 of the current one counts as current, so that recipe is left
            // untouched.
            return !MathUtil.Equals(machineRecipeVersion, VisionDef.RECIPE_VERSION_CURRENT, 0.01);
        }

        private static double GetRecipeVersion(JToken machineRecipe)
        {
            try
            {
                var version = machineRecipe.SelectToken("Version");
                if (version != null)
                {
                    // The value is rounded to one decimal: a stored 1.04 reads as 1.0.
                    return Math.Round(version.ToObject<double>(), 1);
                }
            }
            catch (Exception ex)
            {
                _logger.E(ex.Message);
            }
            return 0.0;
        }

        private static int SetRecipeVersion(JToken machineRecipe, double version)
        {
            try
            {
                var versionToken = machineRecipe.SelectToken("Version");
                // A missing Version is added as a new property; an existing one is replaced in
                // place with the value rounded to one decimal.
                if (versionToken == null)
                {
                    machineRecipe["Version"] = version;
                }
                else
                {
                    versionToken.Replace(new JValue(Math.Round(version, 1)));
                }
            }
            catch (Exception ex)
            {
                _logger.E(ex.Message);
                // After the error is logged, failure is reported as -1000000.
                return -1000000;
            }
            return 0;
        }

        private static int Update(JToken machineRecipe, double machineRecipeVersion, double swVersion, List<Updater> updaters)
        {
            // The direction depends on whether the file is older or newer than the current recipe
            // version.
            if (machineRecipeVersion < VisionDef.RECIPE_VERSION_CURRENT) // Upgrade
            {
                return Upgrade(machineRecipe, machineRecipeVersion, VisionDef.RECIPE_VERSION_CURRENT, updaters);
            }
            else if (VisionDef.RECIPE_VERSION_CURRENT < machineRecipeVersion) // Downgrade
            {
                return Downgrade(machineRecipe, machineRecipeVersion, VisionDef.RECIPE_VERSION_CURRENT, updaters);
            }

            return -1000000;
        }

        private static int Upgrade(JToken machineRecipe, double machineRecipeVersion, double swVersion, List<Updater> updaters)
        {            
            // From 1.0 to 1.2, every updater runs for 1.0→1.1 and then 1.1→1.2. Version is
            // rewritten after each step, so the JSON always states the version it has reached. All
            // updaters are called for every step with the from and to versions.
            for (double version = machineRecipeVersion; version < swVersion; version += 0.1)
            {
                double next = version + 0.1;
                foreach (Updater updater in updaters)
                {
                    updater.Update(machineRecipe, version, next);
                }

                SetRecipeVersion(machineRecipe, next);
            }
            return 0;
        }

        private static int Downgrade(JToken machineRecipe, double machineRecipeVersion, double swVersion, List<Updater> updaters)
        {
            // From 1.3 down to 1.1, the steps are 1.3→1.2 and then 1.2→1.1, and the loop variable
            // is rounded to one decimal after each step.
            for (double version = machineRecipeVersion; swVersion < version; version = Math.Round(version - 0.1, 1))
            {
                double next = version - 0.1;
                foreach (Updater updater in updaters)
                {
                    updater.Update(machineRecipe, version, next);
                }

                SetRecipeVersion(machineRecipe, next);
            }
            return 0;
        }

        private static int SaveBackupFile(JToken machineRecipeOriginal, double machineRecipeVersion, string recipeDir)
        {
            // The backup name is made of the recipe key, the local time as yyyyMMdd_HHmmss and the
            // version before the update. For version 1.2 the name ends in _v1.2.json, and the file
            // goes in the recipe's own directory.
            string nowString = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string filename = string.Format("{0}_{1}_v{2}.json", VisionKeys.VisionRecipeKey, nowString, machineRecipeVersion);
            string path = System.IO.Path.Combine(recipeDir, filename);
            
            return JsonManager.SaveToFile(machineRecipeOriginal, path);
        }

        private static int SaveUpdateFile(JToken machineRecipe, string recipeDir)
        {
            string filename = VisionKeys.VisionRecipeKey + ".json";
            string path = System.IO.Path.Combine(recipeDir, filename);
            // Overwrites the main recipe file in the same directory it was read from.
            return JsonManager.SaveToFile(machineRecipe, path);
        }
    }
}
