/*
 * Tracks WPF live start/stop button pairs per display type and FOV. It switches their visibility
 * so that every registered FOV sharing a camera with the caller shows Start, while the caller's
 * own pair shows Stop. Buttons are registered through SetLiveBtnsForVisibility into a static
 * two-level map. Both visibility methods read that map and compare camera IDs taken from each
 * FOV's camera recipe. The changes are queued on the application dispatcher, so they take effect
 * later on the UI thread, not when the method returns.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VisionCommon
{
    public class CamLiveBtnManager
    {
        /// <summary>
        /// The outer key is the display type and the inner key is the FOV, so the same FOV may hold
        /// different buttons under different display types.
        /// </summary>
        private static Dictionary<eDisplayType, Dictionary<FovInfo, LiveBtns>> _DicLiveBtns = new Dictionary<eDisplayType, Dictionary<FovInfo, LiveBtns>>();

        public static void SetLiveBtnsForVisibility(eDisplayType displayType, FovInfo fovInfo, Button btnLiveStart, Button btnLiveStop)
        {
            if (!_DicLiveBtns.ContainsKey(displayType))
                _DicLiveBtns.Add(displayType, new Dictionary<FovInfo, LiveBtns>());

            // Registering the same display type and FOV again replaces the earlier button pair.
            _DicLiveBtns[displayType][fovInfo] = new LiveBtns(btnLiveStart, btnLiveStop);
        }

        public static void SetVisibilityAsLiveStart(eDisplayType displayType, FovInfo fovInfo)
        {
            // BeginInvoke queues the work and returns at once; the lambda runs on the UI thread,
            // where WPF buttons must be touched.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                CamRecipe camRecipe = VisionRecipeManager.GetCamRecipe(fovInfo);

                // 전체 FovInfo 에 대한 버튼 변경
                foreach (var liveBtnsByFov in _DicLiveBtns.Values)
                {
                    foreach (FovInfo fovInfoToChange in liveBtnsByFov.Keys)
                    {
                        CamRecipe camRecipeToChange = VisionRecipeManager.GetCamRecipe(fovInfoToChange);
                        // FOVs with no camera recipe, or all of them when the caller's FOV has
                        // none, are skipped and keep their current button state.
                        if (camRecipe == null || camRecipeToChange == null)
                            continue;

                        // Matching is by camera ID, so FOVs on one camera are reset together
                        // across every display type.
                        if (camRecipe.CamId == camRecipeToChange.CamId)
                        {
                            LiveBtns liveBtns = liveBtnsByFov[fovInfoToChange];
                            liveBtns.BtnLiveStart.Visibility = Visibility.Visible;
                            liveBtns.BtnLiveStop.Visibility = Visibility.Collapsed;
                        }
                    }
                }

                // 호출한 fovInfo 에 대해서는 버튼이 항상 Stop 이 되도록
                if (!_DicLiveBtns.ContainsKey(displayType))
                    return;

                if (!_DicLiveBtns[displayType].ContainsKey(fovInfo))
                    return;

                // This step still runs when the caller's FOV has no camera recipe, in which case
                // the loop above changed nothing.
                LiveBtns inputLiveBtns = _DicLiveBtns[displayType][fovInfo];
                inputLiveBtns.BtnLiveStart.Visibility = Visibility.Collapsed;
                inputLiveBtns.BtnLiveStop.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// No display type is needed here, because this only resets every pair on the caller's
        /// camera to show Start and marks no pair as Stop.
        /// </summary>
        public static void SetVisibilityAsLiveStop(FovInfo fovInfo)
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                CamRecipe camRecipe = VisionRecipeManager.GetCamRecipe(fovInfo);

                // 전체 FovInfo 에 대한 버튼 변경
                foreach (var liveBtnsByFov in _DicLiveBtns.Values)
                {
                    foreach (FovInfo fovInfoToChange in liveBtnsByFov.Keys)
                    {
                        CamRecipe camRecipeToChange = VisionRecipeManager.GetCamRecipe(fovInfoToChange);
                        if (camRecipe == null || camRecipeToChange == null)
                            continue;

                        if (camRecipe.CamId == camRecipeToChange.CamId)
                        {
                            LiveBtns liveBtns = liveBtnsByFov[fovInfoToChange];
                            liveBtns.BtnLiveStart.Visibility = Visibility.Visible;
                            liveBtns.BtnLiveStop.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }));
        }
    }

    /// <summary>
    /// Holds the two buttons that one display and FOV toggle between.
    /// </summary>
    public class LiveBtns
    {
        public Button BtnLiveStart { get; set; }
        public Button BtnLiveStop { get; set; }

        public LiveBtns(Button btnLiveStart, Button btnLiveStop)
        {
            this.BtnLiveStart = btnLiveStart;
            this.BtnLiveStop = btnLiveStop;
        }
    }
}
