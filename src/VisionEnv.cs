/*
 * Holds a static platform environment that callers assign, the main theme, and the vision data
 * folder path.
 */
using System.IO;
using Aurora;
using Aurora.Api;

namespace VisionCommon
{
    public class VisionEnv
    {
        public static IAuroraEnvironment AuroraEnv { get; set; }

        public static Aurora.View.eMainTheme GetMainTheme()
        {
            return Aurora.View.MainDef.MAIN_THEME;
        }

        public static string VisionRootDataPath
        {
            get
            {
                var dataPath = Path.Combine(ApplicationExt.DataPath, PatternConstants.DIR_NAME_CONFIG_VISION);
                // The folder is created on access if it is absent, so every read of this property
                // may touch the disk.
                if (!Directory.Exists(dataPath))
                    Directory.CreateDirectory(dataPath);

                return dataPath;
            }
        }

    }
}
