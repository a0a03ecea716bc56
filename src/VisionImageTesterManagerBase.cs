/*
 * Registry from FovInfo to VisionImageTesterBase kept in a static dictionary, so every manager
 * instance shares one map. The first tester registered for a FOV stays, and later registrations
 * for it are ignored. Lookups return null when nothing is registered.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace VisionCommon
{
    public class VisionImageTesterManagerBase
    {
        private readonly object _objectLock = new object();

        private static Dictionary<FovInfo, VisionImageTesterBase> _VisionImageTesters = new Dictionary<FovInfo, VisionImageTesterBase>();

        public void SetVisionImageTester(FovInfo fovInfo, VisionImageTesterBase visionImageTester)
        {
            lock (_objectLock)
            {
                if (!_VisionImageTesters.ContainsKey(fovInfo))
                {
                    _VisionImageTesters.Add(fovInfo, visionImageTester);
                }
            }
        }

        public static VisionImageTesterBase GetVisionImageTester(FovInfo fovInfo)
        {
            if (_VisionImageTesters.ContainsKey(fovInfo))
                return _VisionImageTesters[fovInfo];
            return null;
        }

    }
}
