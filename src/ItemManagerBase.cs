using System;

namespace VisionCommon
{
    /// <summary>
    /// Base of the managers that turn a pattern result into one display or CSV row.
    /// </summary>
    public class ItemManagerBase
    {
        /// <summary>
        /// The time a row is made, as written in its Time column.
        /// </summary>
        public static string GetTimeStamp(SubSysInfo subSysInfo, PatternResult patternResult)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
    }
}
