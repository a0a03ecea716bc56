/*
 * Keeps an activated flag for FOV camera view windows and builds their titles from it. Each call
 * resolves the FOV and display type to a UI position through the recipe manager. The flag is
 * stored per position, so any FOV and display combination that maps to the same position shares
 * one flag.
 */
using System.Collections.Generic;
using System.Windows;

namespace VisionCommon
{
    public class FovCameraViewWindowParam
    {
        public FovInfo fovInfo { get; set; }
        public eDisplayType displayType { get; set; }
    }

    public class CamViewWindowUtil
    {
        // FovCameraViewWindow 의 활성화 여부
        public static Dictionary<eFovUiPos, bool> _IsFovCamViewWindowActivateds = new Dictionary<eFovUiPos, bool>();

        public static void SetFovCamViewWindowActivated(FovInfo fovInfo, eDisplayType displayType, bool isActivated)
        {
            FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
            eFovUiPos fovUiPos = VisionRecipeManager.GetFovUiPos(fovRecipe, displayType);

            if (!_IsFovCamViewWindowActivateds.ContainsKey(fovUiPos))
            {
                _IsFovCamViewWindowActivateds.Add(fovUiPos, isActivated);
            }
            else
            {
                _IsFovCamViewWindowActivateds[fovUiPos] = isActivated;
            }
        }

        public static bool IsFovCamViewWindowActivated(FovInfo fovInfo, eDisplayType displayType)
        {
            FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
            eFovUiPos fovUiPos = VisionRecipeManager.GetFovUiPos(fovRecipe, displayType);

            if (_IsFovCamViewWindowActivateds.ContainsKey(fovUiPos))
            {
                return _IsFovCamViewWindowActivateds[fovUiPos];
            }
            else
            {
                return false;
            }
        }

        public static string GetFovCamViewWindowTitle(FovInfo fovInfo, eDisplayType displayType)
        {
            FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
            eFovUiPos fovUiPos = VisionRecipeManager.GetFovUiPos(fovRecipe, displayType);

            // When the window is active, the UI position's text form is appended in brackets after
            // the base title; otherwise the bare base title is returned.
            if (IsFovCamViewWindowActivated(fovInfo, displayType))
            {
                return VisionKeys.Title_FovCameraViewWindow + " " + string.Format("[{0}]", fovUiPos);
            }
            else
            {
                return VisionKeys.Title_FovCameraViewWindow;
            }
        }
    }
}
