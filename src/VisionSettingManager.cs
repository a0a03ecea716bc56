/*
 * Keeps a static copy of the vision setting in step with the Aurora setting store. Initialize
 * subscribes to system setting-change events for the vision setting key and loads the setting
 * once. Each later reload also checks the camera pattern option and, when it is off, converts the
 * patterns in every FOV recipe to FOV patterns and saves the recipe.
 */
using Aurora.Api;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace VisionCommon
{
    public class VisionSettingManager
    {
        private static bool _IsInitialized;

        public static VisionSetting VisionSetting { get; set; }

        public static void Initialize()
        {
            // Repeat calls do nothing, so only one subscription is ever added.
            if (!_IsInitialized)
            {
                VisionEnv.AuroraEnv.EventObservable
                    .AsObservable("AURORA_SYS_SETTING_CHANGED")
                    .Where(msg => (string)msg.Param == VisionKeys.VisionSettingKey)
                    .Subscribe(x =>
                    {
                        UpdateVisionSetting();
                    });

                // The initial load runs before the flag is set, so CheckCamPatternSetting skips
                // its recipe rewrite at startup and acts only on later change events.
                UpdateVisionSetting();

                _IsInitialized = true;
            }
        }

        private static void UpdateVisionSetting()
        {
            // The as cast leaves VisionSetting null if the entry is not a VisionSetting.
            VisionSetting = VisionEnv.AuroraEnv.SettingEntry[VisionKeys.VisionSettingKey] as VisionSetting;

            CheckCamPatternSetting();
        }

        private static void CheckCamPatternSetting()
        {
            // When camera patterns are disabled, each pattern reference in each FOV recipe is
            // switched to a FOV pattern with PatternId reset to -1; entries already marked as FOV
            // patterns are left unchanged.
            if (_IsInitialized &&
                !VisionSetting.UseCamPattern)
            {
                foreach (var fovInfo in VisionRecipeManager.GetFovInfos())
                {
                    var fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
                    foreach (var procPattern in fovRecipe.PatternRecipe.ProcPatternInfos)
                    {
                        if (!procPattern.IsFovPattern)
                        {
                            procPattern.IsFovPattern = true;
                            procPattern.PatternId = -1;
                        }
                    }

                    if (!fovRecipe.CalFovRecipe.IsFovPattern)
                    {
                        fovRecipe.CalFovRecipe.IsFovPattern = true;
                        fovRecipe.CalFovRecipe.PatternId = -1;
                    }

                    // VisionRepeatRecipe may be absent, hence the null check before it is touched.
                    if (fovRecipe.FovSetupRecipe.VisionRepeatRecipe != null &&
                        !fovRecipe.FovSetupRecipe.VisionRepeatRecipe.IsFovPattern)
                    {
                        fovRecipe.FovSetupRecipe.VisionRepeatRecipe.IsFovPattern = true;
                        fovRecipe.FovSetupRecipe.VisionRepeatRecipe.PatternId = -1;
                    }
                }

                // Saving runs whenever UseCamPattern is off after initialization, even if no entry
                // changed.
                RecipeFileManager.SaveVisionRecipe();
            }
        }
    }
}
