/*
 * Tests that the vision setting and equipment info managers load their settings entries on
 * Initialize() and reload them only when a setting-changed event carries their own key. Each test
 * first calls UseSharedEnv to restore the shared environment and data folder. The tests then
 * change the entry in SettingEntry and publish events through that environment's EventPublisher.
 * The vision test also follows how switching camera patterns off rewrites the active recipe's
 * patterns and saves the recipe file.
 */
using System;
using System.IO;
using Aurora;
using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    /// <summary>
    /// Initialize() subscribes once per process to the environment current at its first call, so
    /// every test here puts this one environment and its data folder back before it runs.
    /// </summary>
    public class VisionSettingManagerTests
    {
        /// <summary>
        /// A GUID in the folder name keeps each test run's files apart, and the "N" format drops
        /// the hyphens.
        /// </summary>
        private static readonly string DataPath = Path.Combine(Path.GetTempPath(), "vision-tests", "settings-" + Guid.NewGuid().ToString("N"));
        private static readonly AuroraEnvironment Env = new AuroraEnvironment();

        /// <summary>
        /// Both steps are repeated in every test because xUnit does not fix the order the tests run
        /// in.
        /// </summary>
        private static AuroraEnvironment UseSharedEnv()
        {
            Environment.SetEnvironmentVariable(ApplicationExt.DataPathVariable, DataPath);
            VisionEnv.AuroraEnv = Env;
            return Env;
        }

        /// <summary>
        /// The key is the event payload, and the managers compare it with their own key before
        /// reloading.
        /// </summary>
        private static void PublishSettingChanged(string key) =>
            Env.EventPublisher.Publish(new EventMessage("Setting", "AURORA_SYS_SETTING_CHANGED", key));

        [Fact]
        public void ReloadsOnChangeAndSendsPatternsBackToTheFov()
        {
            var env = UseSharedEnv();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            var fov = recipe.UnitRecipes[0].SubSysRecipes[0].FovRecipes[0];
            var camPattern = new ProcPatternInfo { IsFovPattern = false, PatternId = 3 };
            var fovPattern = new ProcPatternInfo { IsFovPattern = true, PatternId = 5 };
            fov.PatternRecipe.ProcPatternInfos.Add(camPattern);
            fov.PatternRecipe.ProcPatternInfos.Add(fovPattern);
            fov.CalFovRecipe.IsFovPattern = false;
            fov.CalFovRecipe.PatternId = 2;
            fov.FovSetupRecipe.VisionRepeatRecipe = new VisionRepeatRecipe { IsFovPattern = false, PatternId = 4 };
            // A fresh recipe name means no file exists yet at that path, which the File.Exists
            // check further down relies on.
            string recipeName = "R" + Guid.NewGuid().ToString("N");
            env.RecipeManager.ActivateRecipe(recipeName);
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            string file = RecipeManager.GetItemPath(recipeName, VisionKeys.VisionRecipeKey);
            var first = new VisionSetting { UseCamPattern = false };
            env.SettingEntry[VisionKeys.VisionSettingKey] = first;

            VisionSettingManager.Initialize();
            Assert.Same(first, VisionSettingManager.VisionSetting);
            // Initialize only loads the setting, so the pattern id stays 3 at this point.
            Assert.Equal(3, camPattern.PatternId);

            var camOn = new VisionSetting { UseCamPattern = true };
            env.SettingEntry[VisionKeys.VisionSettingKey] = camOn;
            // This key is not the vision setting key, so the manager keeps the first instance.
            PublishSettingChanged("Equipment");
            Assert.Same(first, VisionSettingManager.VisionSetting);
            PublishSettingChanged(VisionKeys.VisionSettingKey);
            Assert.Same(camOn, VisionSettingManager.VisionSetting);
            // With UseCamPattern true, the reload leaves the camera pattern alone and saves no
            // file.
            Assert.False(camPattern.IsFovPattern);
            Assert.False(File.Exists(file));

            var camOff = new VisionSetting { UseCamPattern = false };
            env.SettingEntry[VisionKeys.VisionSettingKey] = camOff;
            // Every pattern with IsFovPattern false becomes an FOV pattern with PatternId -1, so
            // 3, 2 and 4 each become -1. The pattern already marked FOV keeps 5, and the recipe is
            // then saved to disk.
            PublishSettingChanged(VisionKeys.VisionSettingKey);
            Assert.Same(camOff, VisionSettingManager.VisionSetting);
            Assert.True(camPattern.IsFovPattern && fov.CalFovRecipe.IsFovPattern && fov.FovSetupRecipe.VisionRepeatRecipe.IsFovPattern);
            Assert.Equal(new[] { -1, 5, -1, -1 }, new[] { camPattern.PatternId, fovPattern.PatternId, fov.CalFovRecipe.PatternId, fov.FovSetupRecipe.VisionRepeatRecipe.PatternId });
            Assert.Contains("\"PatternId\": -1", File.ReadAllText(file));
        }

        [Fact]
        public void EquipmentInfoFollowsTheEquipmentEntry()
        {
            var env = UseSharedEnv();
            var first = new EquipmentInfo { EquipmentId = "EQ1" };
            env.SettingEntry["Equipment"] = first;
            // The equipment manager follows the same subscription and reloads on the "Equipment"
            // key.
            EquipmentInfoManager.Initialize();
            Assert.Same(first, EquipmentInfoManager.EquipmentInfo);

            var second = new EquipmentInfo { EquipmentId = "EQ2" };
            env.SettingEntry["Equipment"] = second;
            PublishSettingChanged("Equipment");
            Assert.Same(second, EquipmentInfoManager.EquipmentInfo);
        }
    }
}
