/*
 * Builds recipe-related event streams and holds the event-name strings used across the vision
 * code. Each observable method reads RecipeModelType on every call, picks the matching event
 * names, merges their streams, and filters messages through CheckEventParam. A stream obtained
 * before that setting changes keeps its original event names.
 */
using System.Reactive.Linq;
using System;
using Aurora.Api;

// VisionEventId는 쉽게 말해 클래스변수(String) = "이벤트이름"을 정의 하는 놈이다.
// 이벤트id는 매우 중복되기 떄문에 정의한 id가 있는지 꼭!중복체크 해서 사용하자.

namespace VisionCommon
{
    public class VisionEventId
    {
        /// <summary>
        /// The broadest stream: it covers activation, name change and item-change events for the
        /// current recipe model type.
        /// </summary>
        public static IObservable<EventMessage> GetRecipeUpdateObservable()
        {
            var visionSetting = VisionSettingManager.VisionSetting;
            if (visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ACTIVATED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_MODEL_NAME_CHANGED"))
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_MODEL_ITEM_CHANGED"))
                    .Where(msg => CheckEventParam(msg));
            }
            else if (visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_INGREDIENT_ACTIVATED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_INGREDIENT_ITEM_CHAGNED"))
                    .Where(msg => CheckEventParam(msg));
            }
            else
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ACTIVATED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ITEM_CHANGED"))
                    .Where(msg => CheckEventParam(msg));
            }
        }

        /// <summary>
        /// Activation-only events. For the AuroraModel type a model name change also counts as an
        /// activation.
        /// </summary>
        public static IObservable<EventMessage> GetRecipeActivatedObservable()
        {
            var visionSetting = VisionSettingManager.VisionSetting;
            if (visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ACTIVATED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_MODEL_NAME_CHANGED"))
                    .Where(msg => CheckEventParam(msg));
            }
            else if (visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_INGREDIENT_ACTIVATED")
                    .Where(msg => CheckEventParam(msg));
            }
            else
            {
                // A merge over a single-stream array, so this is the recipe-activated stream
                // alone, filtered.
                return Observable.Merge(new IObservable<EventMessage>[]
                    {
                        VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ACTIVATED")
                    })
                    .Where(msg => CheckEventParam(msg));
            }
        }

        /// <summary>
        /// Reload and item-change events, without the activation events.
        /// </summary>
        public static IObservable<EventMessage> GetRecipeItemChangedObservable()
        {
            var visionSetting = VisionSettingManager.VisionSetting;
            if (visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_MODEL_RELOADED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_MODEL_ITEM_CHANGED"))
                    .Where(msg => CheckEventParam(msg));
            }
            else if (visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_INGREDIENT_RELOADED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_INGREDIENT_ITEM_CHAGNED"))
                    .Where(msg => CheckEventParam(msg));
            }
            else
            {
                return VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_RELOADED")
                    .Merge(VisionEnv.AuroraEnv.EventObservable.AsObservable("AURORA_SYS_RECIPE_ITEM_CHANGED"))
                    .Where(msg => CheckEventParam(msg));
            }
        }

        private static bool IsActivatedParam(EventMessage msg)
        {
            return (string)msg.Param == string.Empty;
        }

        /// <summary>
        /// Decides by the runtime type of Param. A null Param matches none of the checks and is
        /// rejected.
        /// </summary>
        private static bool CheckEventParam(EventMessage msg)
        {
            // A RecipeInfo payload always passes, with no key check.
            if (msg.Param is RecipeInfo)
                return true;

            // An empty string or the vision recipe key passes. Any other key is treated as another
            // recipe's event.
            if (msg.Param is string param)
                return param == string.Empty || param == VisionKeys.VisionRecipeKey;

            // For a (string, string) payload the first item carries the recipe key.
            if (msg.Param is ValueTuple<string, string> tupleParam)
            {
                // Any sender whose From contains "Model" passes without the key check.
                if (msg.From.Contains("Model"))
                    return true;
                return tupleParam.Item1 == VisionKeys.VisionRecipeKey;
            }
            return false;
        }

        public static string SHOW_FOV_CAMERA_VIEW_WINDOW = "SHOW_FOV_CAMERA_VIEW_WINDOW";
        public static string SHOW_CAM_DEVICE_SETTING_WINDOW = "SHOW_CAM_DEVICE_SETTING_WINDOW";
        public static string SHOW_REGISTER_PATTERN_WINDOW = "SHOW_REGISTER_PATTERN_WINDOW";
        public static string SHOW_PATTERN_SETTING_WINDOW = "SHOW_PATTERN_SETTING_WINDOW";
        public static string SHOW_PATTERN_SETTING_WINDOW_FORCE_OK = "SHOW_PATTERN_SETTING_WINDOW_FORCE_OK";
        /// <summary>
        /// The value carries a "CAMERA_" prefix that the field name lacks, so match on the value,
        /// not the name.
        /// </summary>
        public static string UPDATE_GRAB_IMAGE_BUFFER = "CAMERA_UPDATE_GRAB_IMAGE_BUFFER";
        public static string REQUEST_PATTERN_FORCE_OK = "REQUEST_PATTERN_FORCE_OK";
        public static string UPDATE_CAL_SUB_SEQ_LOG = "UPDATE_CAL_SUB_SEQ_LOG";
        public static string NOTIFY_CENTERTUNING_COMPLETED = "NOTIFY_CENTERTUNING_COMPLETED";
        public static string NOTIFY_VISION_REPEAT_SAVE_PARAMS = "NOTIFY_VISION_REPEAT_SAVE_PARAMS";

        public static string UPDATE_PATTERN_RESULT = "UPDATE_PATTERN_RESULT";
        public static string UPDATE_PATTERN_RESULTS = "UPDATE_PATTERN_RESULTS";
        public static string UPDATE_PATTERN_DISTANCE_RESULTS = "UPDATE_PATTERN_DISTANCE_RESULTS";
        public static string UPDATE_ALIGN_RESULT = "UPDATE_ALIGN_RESULT";
        public static string UPDATE_ALIGN_RESULTS = "UPDATE_ALIGN_RESULTS";
        public static string UPDATE_BCR_RESULT = "UPDATE_BCR_RESULT";
        public static string UPDATE_ATTACH_INSP_RESULT = "UPDATE_ATTACH_INSP_RESULT";
        public static string CLEAR_AUTO_FOCUS_LOG = "CLEAR_AUTO_FOCUS_LOG";
        public static string UPDATE_AUTO_FOCUS_LOG = "UPDATE_AUTO_FOCUS_LOG";
        public static string UPDATE_AUTO_FOCUS_BEST_POS = "UPDATE_AUTO_FOCUS_BEST_POS";
        public static string UPDATE_VISION_REPEAT_LOG = "UPDATE_VISION_REPEAT_LOG";
        public static string CLOSE_VISION_IMAGE_TEST = "CLOSE_VISION_IMAGE_TEST";
        public static string SAVE_CHILD_IMAGE_SETTING = "SAVE_CHILD_IMAGE_SETTING";
    }
}
