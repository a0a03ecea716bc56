/*
 * Keeps a list of crosses for each view. It can return all of them or only the last given number,
 * and it can empty one view's list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VisionCommon
{
    public class PatternTrackingManager
    {
        static readonly Aurora.Api.Logger _Logger = new Aurora.Api.Logger(typeof(PatternTrackingManager).Name);

        static Dictionary<FovInfo, DataList> _PatternTrackings = new Dictionary<FovInfo, DataList>();

        public static void AddCross(FovInfo fovInfo, Cross cross)
        {
            // The first cross for a view creates that view's list, so the view key stays present
            // afterwards, even after Clear.
            if (!_PatternTrackings.ContainsKey(fovInfo))
                _PatternTrackings.Add(fovInfo, new DataList());

            _PatternTrackings[fovInfo].Add(cross);
        }
        /// <summary>
        /// Returns null, not an empty list, for a view that has never had a cross added.
        /// </summary>
        public static List<Cross> GetCrosses(FovInfo fovInfo)
        {
            if (_PatternTrackings.ContainsKey(fovInfo))
                return _PatternTrackings[fovInfo].GetDataList().ConvertAll<Cross>(o => (Cross)o);
            return null;
        }

        public static List<Cross> GetCrosses(FovInfo fovInfo, int lastDataCnt)
        {
            if (_PatternTrackings.ContainsKey(fovInfo))
                return _PatternTrackings[fovInfo].GetDataList(lastDataCnt).ConvertAll<Cross>(o => (Cross)o);
            return null;
        }

        /// <summary>
        /// Clearing a view that has never had a cross added does nothing.
        /// </summary>
        public static void Clear(FovInfo fovInfo)
        {
            if (_PatternTrackings.ContainsKey(fovInfo))
                _PatternTrackings[fovInfo].Clear();
        }
    }
}
