/*
 * Tracks the WPF camera views placed on the displays and decides which of them are visible on the
 * main displays. Views are registered per display type and FovInfo in a static map. FOVs whose
 * recipes share one UI position form a group, and showing one member hides the others.
 * InitVisibilities and SetVisibilities post their work to the WPF dispatcher. The SetVisibility_
 * methods set Visibility directly, so they expect to run on the UI thread.
 */
using Aurora.Api;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VisionCommon
{
    public class CameraViewManager
    {
        private static Logger _Logger = new Logger("CameraViewManager");

        private static readonly object _Lock = new object();
        /// <summary>
        /// Static, so every CameraViewManager shares these views, while the group map below belongs
        /// to one instance.
        /// </summary>
        private static Dictionary<eDisplayType, Dictionary<FovInfo, UserControl>> _CameraViews = new Dictionary<eDisplayType, Dictionary<FovInfo, UserControl>>();

        /// <summary>
        /// Groups of FovInfos per main display type and UI position, filled by
        /// SetSameUiPosFovInfos; the visibility methods do not read it and take groups from the
        /// recipes instead.
        /// </summary>
        private Dictionary<eDisplayType, Dictionary<eFovUiPos, List<FovInfo>>> _SameFovUiPosFovInfos = new Dictionary<eDisplayType, Dictionary<eFovUiPos, List<FovInfo>>>();

        public CameraViewManager()
        {
        }

        public static CameraViewManager _Instance = null;
        /// <summary>
        /// Created on first access under the lock; if creation throws, the error is logged and null
        /// is returned.
        /// </summary>
        public static CameraViewManager Instance
        {
            get
            {
                lock (_Lock)
                {
                    try
                    {
                        if (_Instance == null)
                        {
                            _Instance = new CameraViewManager();
                        }
                        return _Instance;
                    }
                    catch (Exception ex)
                    {
                        _Logger.FuncE(ex.Message);
                    }
                    return null;
                }
            }
        }

        public void SetSameUiPosFovInfos(eDisplayType displayType, eFovUiPos fovUiPos, FovInfo fovInfo)
        {
            // Only main display types with a real UI position are grouped; any other call is
            // ignored.
            if (CamCommon.IsMainType(displayType) == false || fovUiPos == eFovUiPos.None)
            {
                return;
            }

            if (_SameFovUiPosFovInfos.ContainsKey(displayType) == false)
            {
                _SameFovUiPosFovInfos.Add(displayType, new Dictionary<eFovUiPos, List<FovInfo>>());
            }

            if (_SameFovUiPosFovInfos[displayType].ContainsKey(fovUiPos) == false)
            {
                _SameFovUiPosFovInfos[displayType].Add(fovUiPos, new List<FovInfo>());
            }

            // Skipping FovInfos already listed keeps each group free of duplicates.
            if (_SameFovUiPosFovInfos[displayType][fovUiPos].Contains(fovInfo) == false)
            {
                _SameFovUiPosFovInfos[displayType][fovUiPos].Add(fovInfo);
            }
        }

        public List<FovInfo> GetSameUiPosFovInfos(eDisplayType displayType, eFovUiPos fovUiPos)
        {
            if (_SameFovUiPosFovInfos.ContainsKey(displayType) == true && _SameFovUiPosFovInfos[displayType].ContainsKey(fovUiPos) == true)
            {
                // Returns the stored list itself, so changes made by the caller alter the group;
                // null means nothing was grouped for this pair.
                return _SameFovUiPosFovInfos[displayType][fovUiPos];
            }
            return null;
        }

        public void SetCameraView(eDisplayType displayType, FovInfo fovInfo, UserControl camView)
        {
            if (_CameraViews.ContainsKey(displayType) == false)
            {
                _CameraViews.Add(displayType, new Dictionary<FovInfo, UserControl>());
            }

            if (_CameraViews[displayType].ContainsKey(fovInfo) == false)
            {
                _CameraViews[displayType].Add(fovInfo, null);
            }

            // Replaces any view already registered for this pair.
            _CameraViews[displayType][fovInfo] = camView;
        }

        public UserControl GetCameraView(eDisplayType displayType, FovInfo fovInfo)
        {
            if (_CameraViews.ContainsKey(displayType) == true && _CameraViews[displayType].ContainsKey(fovInfo) == true)
            {
                return _CameraViews[displayType][fovInfo];
            }

            return null;
        }

        public void InitVisibilities()
        {
            // BeginInvoke queues the work on the UI thread and returns at once; collapsing
            // everything first means only the views chosen by SetVisibility_BasicOn end up
            // visible.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetVisibility_AllOff();
                SetVisibility_BasicOn();
            }));
        }

        public void SetVisibilities(FovInfo fovInfo, eFovUiPos fovUiPos, eDisplayType displayType)
        {
            if(!CamCommon.IsMainType(displayType))
            {
                return;
            }

            // A view that is already visible needs no change, so nothing is queued.
            if(IsAlreadyVisible(fovInfo, displayType))
            {
                return;
            }

            // The whole UI-position group is collapsed before the requested view is shown; with
            // views A and B at one position and A shown, a call for B hides A and B, then shows B.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetVisibility_GrpOff(fovUiPos, displayType);
                SetVisibility_EachOn(fovInfo, displayType);
            }));
        }

        private bool IsAlreadyVisible(FovInfo fovInfo, eDisplayType displayType)
        {
            // Only Visibility.Visible counts as shown; Hidden and Collapsed both count as not
            // visible.
            if (_CameraViews[displayType].ContainsKey(fovInfo) == true && _CameraViews[displayType][fovInfo].Visibility == Visibility.Visible)
            {
                return true;
            }
            return false;
        }

        public void SetVisibility_AllOff()
        {
            // Views on non-main display types keep their current visibility.
            foreach (eDisplayType displayType in _CameraViews.Keys)
            {
                if (CamCommon.IsMainType(displayType) == false)
                {
                    continue;
                }

                foreach (FovInfo fovInfo in _CameraViews[displayType].Keys)
                {
                    _CameraViews[displayType][fovInfo].Visibility = Visibility.Collapsed;
                }
            }
        }

        public void SetVisibility_BasicOn()
        {
            foreach (eDisplayType displayType in _CameraViews.Keys)
            {
                // UI positions that already have a visible view on this display type; the list
                // starts empty for each display type.
                List<eFovUiPos> uiPoses = new List<eFovUiPos>();

                if (CamCommon.IsMainType(displayType) == false)
                {
                    continue;
                }

                foreach (FovInfo fovInfo in _CameraViews[displayType].Keys)
                {
                    UserControl camView = _CameraViews[displayType][fovInfo];
                    FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
                    if (fovRecipe != null)
                    {
                        eFovUiPos fovUiPos = VisionRecipeManager.GetFovUiPos(fovRecipe, displayType);

                        // The first view found for each UI position, in dictionary enumeration
                        // order, is shown and the others stay as they were; views whose FovInfo
                        // has no recipe are skipped.
                        if (uiPoses.Contains(fovUiPos) == false)
                        {
                            camView.Visibility = Visibility.Visible;
                            uiPoses.Add(fovUiPos);
                        }
                    }
                }
            }
        }

        public void SetVisibility_GrpOff(eFovUiPos fovUiPos, eDisplayType displayType)
        {
            foreach (FovInfo fovInfo in _CameraViews[displayType].Keys)
            {
                UserControl camView = _CameraViews[displayType][fovInfo];
                FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
                if (fovRecipe != null)
                {
                    eFovUiPos fovRecipeUiPos = VisionRecipeManager.GetFovUiPos(fovRecipe, displayType);

                    // Views without a recipe are not touched and keep their current visibility.
                    if (fovRecipeUiPos.Equals(fovUiPos))
                    {
                        camView.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public void SetVisibility_EachOn(FovInfo fovInfo, eDisplayType displayType)
        {
            // An unregistered FovInfo is ignored, which leaves the whole group collapsed when this
            // runs after SetVisibility_GrpOff.
            if (_CameraViews[displayType].ContainsKey(fovInfo) == true)
            {
                _CameraViews[displayType][fovInfo].Visibility = Visibility.Visible;
            }
        }

        public void Remove(eDisplayType displayType, eFovUiPos fovUiPos, FovInfo fovInfo)
        {
            // The group list is only updated for main display types, matching
            // SetSameUiPosFovInfos; inner dictionaries stay in place even when they become empty.
            if (CamCommon.IsMainType(displayType) == true &&
                _SameFovUiPosFovInfos.ContainsKey(displayType) == true &&
                _SameFovUiPosFovInfos[displayType].ContainsKey(fovUiPos) == true &&
                _SameFovUiPosFovInfos[displayType][fovUiPos].Contains(fovInfo) == true)
            {
                _SameFovUiPosFovInfos[displayType][fovUiPos].Remove(fovInfo);
            }

            if (_CameraViews.ContainsKey(displayType) == true && _CameraViews[displayType].ContainsKey(fovInfo) == true)
            {
                _CameraViews[displayType].Remove(fovInfo);
            }
        }
    }
}
