/*
 * Runs the library end to end against a data folder of its own. It points the store at the folder
 * and hands a fresh environment to VisionEnv with a setting that selects the Aurora recipe model.
 * It then builds a recipe of one unit, one subsystem and two FOVs and activates recipe "Example"
 * before storing the recipe in it. Last, it initializes the settings, saves the recipe and prints
 * what the look-ups return.
 */
using System;
using System.IO;
using Aurora;
using Aurora.Api;
using VisionCommon;

namespace RecipeExample
{
    /// <summary>
    /// Does the host program's part for the library: sets up the environment, builds and
    /// activates a vision recipe, saves it and prints a few look-ups.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The first argument picks the folder; without it the program uses
            // "vision-example-data" under the system temp folder.
            string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "vision-example-data");
            // Must come before any store call, since DataPath reads this variable on every call
            // and builds every saved path from it.
            Environment.SetEnvironmentVariable(ApplicationExt.DataPathVariable, dataPath);

            var env = new AuroraEnvironment();
            VisionEnv.AuroraEnv = env;
            env.SettingEntry[VisionKeys.VisionSettingKey] = new VisionSetting { RecipeModelType = eRecipeModelType.AuroraRecipe };

            var recipe = VisionRecipeManager.CreateVisionRecipeDef();
            var unit = new UnitRecipe();
            recipe.UnitRecipes.Add(unit);
            var subSys = new SubSysRecipe();
            unit.SubSysRecipes.Add(subSys);
            for (int i = 0; i < 2; i++)
            {
                var fov = new FovRecipe();
                // Casts the loop index to a camera id, so the two FOVs get the ids for 0 and 1.
                fov.CamRecipe.CamId = (eCamId)i;
                // Centers are (10, 5) for the first FOV and (20, 5) for the second.
                fov.CalFovRecipe.FovCenter = new StaticPoint(10.0 * (i + 1), 5.0);
                subSys.FovRecipes.Add(fov);
            }

            // Activating first matters: ActivateRecipe reloads every item type registered so far
            // from its file. Assigning the recipe afterwards keeps it from being replaced by what
            // loads from disk.
            env.RecipeManager.ActivateRecipe("Example");
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;

            VisionSettingManager.Initialize();
            RecipeFileManager.SaveVisionRecipe();

            Console.WriteLine($"Data path: {dataPath}");
            // Prints RecipeRootPath/Example/<key>.json, the file SaveVisionRecipe is expected to
            // have written for the activated recipe.
            Console.WriteLine($"Saved: {RecipeManager.GetItemPath("Example", VisionKeys.VisionRecipeKey)}");
            foreach (var unitId in VisionRecipeManager.GetUnitIds())
                Console.WriteLine($"Unit {unitId}: {VisionRecipeManager.GetUnitName(unitId)}, subsystems {VisionRecipeManager.GetSubSysCount(unitId)}");
            foreach (var fovInfo in VisionRecipeManager.GetFovInfos())
            {
                var fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
                Console.WriteLine($"FOV {fovInfo.UnitId}/{fovInfo.SubSysId}/{fovInfo.FovId} '{fovRecipe.FovName}' camera {fovRecipe.CamRecipe.CamId} point {VisionRecipeManager.GetFovPoint(fovInfo)}");
            }
            Console.WriteLine($"Cameras: {string.Join(", ", VisionRecipeManager.GetCamIds())}");
            Console.WriteLine($"Display name: {VisionRecipeManager.GetDisplayName("SubSys1", "Fov1")}");
            return 0;
        }
    }
}
