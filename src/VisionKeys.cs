/*
 * Holds the shared string keys used to look up recipes, settings, logs and sequences in the Aurora
 * environment, plus integer result codes and a window title.
 */
using Aurora.Api;

namespace VisionCommon
{
    public class VisionKeys
    {
        public static string ProcPatternRecipeKey = "ProcPatternRecipe"; 
        /// <summary>
        /// Used by RecipeFileManager as the model item, ingredient and recipe item key.
        /// </summary>
        public static string VisionRecipeKey = "VisionRecipe";
        public static string VisionSettingKey = "VisionSetting";

        public static string LogKey = "vision";

        /// <summary>
        /// Static initializers run in declaration order, so this format must stay above the keys
        /// built from it; ManualFindSeqKey becomes "Manual_FindSeq".
        /// </summary>
        public static string ManualSeqKeyFormat = "Manual_{0}";
        /// <summary>
        /// Result codes: zero for success, minus one for failure.
        /// </summary>
        public const int SUCCESS = 0;
        public const int FAIL = -1;

        public static string ManualFindSeqKey = string.Format(ManualSeqKeyFormat, "FindSeq");
        public static string ManualGrabFindProcSeqKey = string.Format(ManualSeqKeyFormat, "GrabFindProc");

        /// <summary>
        /// Sequence keys used as is, without the Manual_ prefix.
        /// </summary>
        public static string FindSeqKey = "FindSeq";
        public static string CalSubSeqKey = "CalSubSeq";
        public static string CalSeqKey = "CalSeq";
        public static string AlignProcSeqKey = "AlignProcSeq";
        public static string AlignProcSeqKey_PN_AN = "AlignProcSeq_PN_AN";
        public static string AlignMixerSeqKey = "AlignMixerSeq";
        public static string ReviewSeqKey_C1_MV = "ReviewSeq_C1_MV";
        public static string BcrInspSeqKey = "BcrInspSeq";
        public static string PatternExsitInspSeqKey = "PatternExsitInspSeq";
        public static string AttachInspSeqKey = "AttachInspSeq";
        public static string AutoFocusSeqKey = "AutoFocusSeq";
        public static string CenterTuningSeqKey = "CenterTuningSeq";
        public static string VisionRepeatSeqKey = "VisionRepeatSeq";
        public static string VisionRepeatDynamicSeqKey = "VisionRepeatDynamicSeq";

        public static string Title_FovCameraViewWindow = "Fov Camera View Window";
    }
}
