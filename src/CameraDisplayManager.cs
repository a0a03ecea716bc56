/*
 * Static registry of camera displays, keyed first by display type and then by FovInfo, shared
 * across the process. SetDisplay adds or replaces an entry under a lock, and GetDisplay looks it
 * up, giving null when the pair was never registered. Exceptions in both methods are logged and
 * swallowed rather than thrown.
 */
using Aurora.Api;
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class CameraDisplayManager
    {
        private static Logger _Logger = new Logger(typeof(CameraDisplayManager).Name);

        private static readonly object _Lock = new object();
        private static Dictionary<eDisplayType, Dictionary<FovInfo, ICameraDisplay>> _CameraDisplays = new Dictionary<eDisplayType, Dictionary<FovInfo, ICameraDisplay>>();

        public static void SetDisplay(eDisplayType displayType, FovInfo fovInfo, ICameraDisplay cameraDisplay)
        {
            try
            {
                lock (_Lock)
                {
                    if (_CameraDisplays.ContainsKey(displayType) == false)
                    {
                        _CameraDisplays.Add(displayType, new Dictionary<FovInfo, ICameraDisplay>());
                    }
                    // The indexer assignment replaces any display already stored for this FovInfo
                    // instead of throwing on a duplicate key.
                    _CameraDisplays[displayType][fovInfo] = cameraDisplay;
                }
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }
        }

        /// <summary>
        /// Uses Main_1 when no display type is given; a null result means no display is registered
        /// or the lookup failed.
        /// </summary>
        public static ICameraDisplay GetDisplay(FovInfo fovInfo, eDisplayType displayType = eDisplayType.Main_1)
        {
            try
            {
                if (_CameraDisplays.ContainsKey(displayType) == true && _CameraDisplays[displayType].ContainsKey(fovInfo) == true)
                {
                    return _CameraDisplays[displayType][fovInfo];
                }
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }
            return null;
        }
    }
}
