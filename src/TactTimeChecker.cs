/*
 * Measures elapsed wall-clock time between paired Start and Stop calls and logs both events
 * through a logger named after the subject. Start records DateTime.Now under a key built from the
 * timing type, function name and subject, and Stop looks up the same key to log the difference in
 * whole milliseconds. Exceptions in either call are logged rather than thrown.
 */
using Aurora.Api;
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class TactTimeChecker
    {
        private Logger _Logger;
        string _Subject;
        /// <summary>
        /// Entries are never removed, so a second Stop for the same key measures again from the
        /// same start.
        /// </summary>
        private Dictionary<string, DateTime> _StartTimes = new Dictionary<string, DateTime>();

        public TactTimeChecker(string subject)
        {
            _Subject = subject;

            _Logger = new Logger($"TactTimeChecker[{_Subject}]");
        }

        public void Start(TactTimeType tactTimeType, string funcName = "")
        {
            try
            {
                string key = $"{tactTimeType.ToString()}_{funcName}_{_Subject}";

                // Calling Start again for a key overwrites its earlier time.
                _StartTimes[key] = DateTime.Now;

                PrintLog(tactTimeType, funcName, "START");
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }
        }

        public void Stop(TactTimeType tactTimeType, string funcName = "")
        {
            try
            {
                string key = $"{tactTimeType.ToString()}_{funcName}_{_Subject}";
                // A Stop with no matching Start logs nothing.
                if (_StartTimes.ContainsKey(key))
                {
                    // TotalMilliseconds is truncated toward zero, so 12.9 ms is logged as 12.
                    int elapsed = (int)(DateTime.Now - _StartTimes[key]).TotalMilliseconds;

                    PrintLog(tactTimeType, funcName, "END", elapsed);
                }
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }
        }

        void PrintLog(TactTimeType tactTimeType, string funcName, string logType, int time = 0)
        {
            // Only the three listed tags produce output; any other tag is ignored.
            switch (logType)
            {
                case "START":
                    if (funcName != "")
                        _Logger.D($"[{tactTimeType}][{funcName}] ----- {logType} -----");
                    else
                        _Logger.D($"[{tactTimeType}] ----- {logType} -----");
                    break;

                case "END":
                    if (funcName != "")
                        _Logger.D($"[{tactTimeType}][{funcName}] ------ {logType} ------ [{time} ms]");
                    else
                        _Logger.D($"[{tactTimeType}] ------ {logType} ------ [{time} ms]");
                    break;

                case "TIMEOUT":
                    if (funcName != "")
                        _Logger.D($"[{tactTimeType}][{funcName}] ----- {logType} ----- [{time} ms]");
                    else
                        _Logger.D($"[{tactTimeType}] ----- {logType} ----- [{time} ms]");
                    break;

                default:
                    break;
            }
        }

    }
}
