/*
 * Keeps at most one pattern agent per SubSysInfo in a static dictionary, and every access goes
 * through one private lock. SetAgent adds agents, GetAgent fetches one, GetAgents returns a
 * snapshot of all, and DeleteUnusedAgent disposes and removes each agent whose key is missing from
 * the new list. Unlike the camera registry, lookups here are not gated by any setting. Keys are
 * matched with SubSysInfo's own Equals and GetHashCode, so two instances are the same key only if
 * that type treats them so.
 */
using System.Collections.Generic;
using System.Linq;

namespace VisionCommon
{
    public static class FovPatternAgentManager
    {
        public static void SetAgent(SubSysInfo subSysInfo, PatternAgentBase patternAgent)
        {
            lock (_lock)
            {
                // An existing key keeps its first agent, and later SetAgent calls for that key are
                // ignored.
                if (!_PatternAgents.ContainsKey(subSysInfo))
                {
                    _PatternAgents.Add(subSysInfo, patternAgent);
                }
            }
        }

        public static PatternAgentBase GetAgent(SubSysInfo subSysInfo)
        {
            lock (_lock)
            {
                if (_PatternAgents.ContainsKey(subSysInfo))
                {
                    return _PatternAgents[subSysInfo];
                }
            }

            return null;
        }

        /// <summary>
        /// Hands out a copy taken under the lock, so callers can walk it while the registry
        /// changes.
        /// </summary>
        public static Dictionary<SubSysInfo, PatternAgentBase> GetAgents()
        {
            lock (_lock)
            {
                return new Dictionary<SubSysInfo, PatternAgentBase>(_PatternAgents);
            }
        }

        /// <summary>
        /// Every registered key is checked, whatever the list sizes.
        /// </summary>
        public static void DeleteUnusedAgent(List<SubSysInfo> newSubSysInfos)
        {
            lock (_lock)
            {
                // ToList takes a snapshot of the keys, so entries can be removed inside the loop
                // without breaking the enumeration.
                foreach (var subSysInfo in _PatternAgents.Keys.ToList())
                {
                    if (!newSubSysInfos.Contains(subSysInfo))
                    {
                        if (_PatternAgents.ContainsKey(subSysInfo))
                        {
                            _PatternAgents[subSysInfo].Dispose();
                            _PatternAgents.Remove(subSysInfo);
                        }
                    }
                }
            }
        }

        public static bool IsNewSubSysInfo(SubSysInfo subSysInfo)
        {
            lock (_lock)
            {
                if (!_PatternAgents.ContainsKey(subSysInfo))
                {
                    return true;
                }
            }

            return false;
        }

        public static void Clear()
        {
            lock (_lock)
            {
                _PatternAgents.Clear();
            }
        }

        private static object _lock = new object();

        //UnitId, SubSysId, PatternAgent
        static public Dictionary<SubSysInfo, PatternAgentBase> _PatternAgents = new Dictionary<SubSysInfo, PatternAgentBase>();
    }
}
