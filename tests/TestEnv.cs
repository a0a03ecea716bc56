using System;
using System.IO;
using Aurora;
using VisionCommon;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VisionCommon.Tests
{
    /// <summary>
    /// Does the host's part for a test: a data folder of its own, a new environment in
    /// VisionEnv.AuroraEnv and a VisionSetting in the settings.
    /// </summary>
    public static class TestEnv
    {
        public static AuroraEnvironment Create(eRecipeModelType mode = eRecipeModelType.AuroraRecipe)
        {
            string dataPath = Path.Combine(Path.GetTempPath(), "vision-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable(ApplicationExt.DataPathVariable, dataPath);

            var env = new AuroraEnvironment();
            VisionEnv.AuroraEnv = env;
            var setting = new VisionSetting { RecipeModelType = mode };
            env.SettingEntry[VisionKeys.VisionSettingKey] = setting;
            VisionSettingManager.VisionSetting = setting;
            return env;
        }

        /// <summary>
        /// A recipe with one unit, one subsystem and the given number of FOVs.
        /// </summary>
        public static T BuildRecipe<T>(T recipe, int fovCount) where T : VisionDef
        {
            var unit = new UnitRecipe();
            recipe.UnitRecipes.Add(unit);
            var subSys = new SubSysRecipe();
            unit.SubSysRecipes.Add(subSys);
            for (int i = 0; i < fovCount; i++)
            {
                var fov = new FovRecipe();
                fov.CamRecipe.CamId = (eCamId)i;
                subSys.FovRecipes.Add(fov);
            }
            return recipe;
        }
    }
}
