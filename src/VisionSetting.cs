/*
 * Holds the vision application's user-editable options as an ISettingItem. Its PropertyTools
 * attributes control how a property grid groups, shows and edits each property. Initializers give
 * the values a new instance starts with.
 */
using Aurora.Api;
using Newtonsoft.Json;
using PropertyTools.DataAnnotations;
using System.Windows;

namespace VisionCommon
{
    public class VisionSetting : ISettingItem
    {        
        [Browsable(true)]
        public bool UseCamPattern { get; set; }

        [Browsable(true)]
        public bool UseProcTest { get; set; }

        [Category("Basic Options")]
        [Browsable(true)]
        public bool UseMainCameraWindow { get; set; } = true;

        [Browsable(true)]
        public bool UseDBService { get; set; }

        [Category("Image")]
        public bool SaveOkImage { get; set; }

        public bool SaveOkSceenShotImage { get; set; }

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eImageFormat ImageFormat { get; set; }

        [Description("Not Supported Monitor, Automatically Use Primary Monitor")]
        [Browsable(true)]
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eMonitor SetPopupMonitor { get; set; } = eMonitor.NotPrimary_SubMonitor;

        public bool UseLotId { get; set; }

        public bool UseCarrierId { get; set; }

        public bool UseMaterialId { get; set; }

        public bool SaveSetUpImage { get; set; } = true;

        /// <summary>
        /// GetVisionRecipeDef reads this on every call to choose the recipe source: the activated
        /// Aurora model, the activated ingredient item, or the RecipeManager entry.
        /// </summary>
        [Category("Recipe & Model")]
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eRecipeModelType RecipeModelType { get; set; }

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eCoordUnit CoordUnit { get; set; }

        /// <summary>
        /// The initializer copies VisionEnv.VisionRootDataPath once, when the instance is
        /// constructed; later changes to that value do not update this property.
        /// </summary>
        [Category("Image and Csv Path")]        
        [DirectoryPath]
        public string RootDirPath { get; set; } = VisionEnv.VisionRootDataPath;

        [Category("Light")]
        public int LightCount { get; set; } = 1;

        [Category("MIL")]
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eMilErrPrint MilErrPrint { get; set; } = eMilErrPrint.PRINT_DISABLE;

        public bool UseRecipeAutoUpdate { get; set; } = true;

        [Category("Vision Alarm")]
        public int AlarmBaseCode { get; set; } = 7000;
    }
}
