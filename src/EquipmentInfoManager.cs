/*
 * Keeps a static EquipmentInfo in step with the platform's system settings. Initialize subscribes
 * once to the settings-changed event and loads the value right away, and each later event reloads
 * it.
 */
using System;
using Aurora;
using Aurora.Api;
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using Aurora.View;

namespace VisionCommon
{
    public class EquipmentInfoManager
    {
        private static bool _IsInitialized;
        public static EquipmentInfo EquipmentInfo { get; set; }

        public static void Initialize()
        {
            if (_IsInitialized == false)
            {
                VisionEnv.AuroraEnv.EventObservable.AsObservable<EventMessage>("AURORA_SYS_SETTING_CHANGED").
                Subscribe(x => { UpdateSystemSetting(); });

                UpdateSystemSetting();

                _IsInitialized = true;
            }
        }

        private static void UpdateSystemSetting()
        {
            // The as cast leaves EquipmentInfo null when the Equipment entry is missing or of
            // another type.
            EquipmentInfo = VisionEnv.AuroraEnv.SettingEntry["Equipment"] as EquipmentInfo;
        }
    }
}
