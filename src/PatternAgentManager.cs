/*
 * Process-wide registry of pattern agents keyed by FovInfo, with every method taking one shared
 * lock. Agents are added once per key, then looked up or copied out. They are removed either
 * selectively with disposal by DeleteUnusedAgent, or all at once by Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VisionCommon
{
    public static class PatternAgentManager
    {
        private static object _lock = new object();
        public static Dictionary<FovInfo, PatternAgentBase> _PatternAgents = new Dictionary<FovInfo, PatternAgentBase>();

        public static void SetAgent(FovInfo fovInfo, PatternAgentBase patternAgent)
        {
            lock (_lock)
            {
                // The first agent stored for a key wins; a later agent for the same key is neither
                // stored nor disposed here.
                if (!_PatternAgents.ContainsKey(fovInfo))
                {
                    _PatternAgents.Add(fovInfo, patternAgent);
                }
            }
        }

        public static PatternAgentBase GetAgent(FovInfo fovInfo)
        {
            lock (_lock)
            {
                if (_PatternAgents.ContainsKey(fovInfo))
                {
                    return _PatternAgents[fovInfo];
                }
            }
            return null;
        }

        /// <summary>
        /// A copy taken under the lock, so callers can walk it while the registry changes.
        /// </summary>
        public static Dictionary<FovInfo, PatternAgentBase> GetAgents()
        {
            lock (_lock)
            {
                return new Dictionary<FovInfo, PatternAgentBase>(_PatternAgents);
            }
        }

        public static void DeleteUnusedAgent(List<FovInfo> newFovInfos)
        {
            lock (_lock)
            {
                // Keys are copied to a list first, because removing entries while enumerating the
                // dictionary's own Keys would throw InvalidOperationException.
                foreach (FovInfo fovInfo in _PatternAgents.Keys.ToList())
                {
                    if (newFovInfos.Contains(fovInfo) == false && _PatternAgents.ContainsKey(fovInfo))
                    {
                        // The agent is disposed before removal. newFovInfos.Contains relies on
                        // FovInfo equality, so every agent whose key is absent from the new list
                        // is dropped.
                        _PatternAgents[fovInfo].Dispose();
                        _PatternAgents.Remove(fovInfo);
                    }
                }
            }
        }
        public static bool IsNewSubSysInfo(FovInfo fovInfo)
        {
            lock (_lock)
            {
                if (!_PatternAgents.ContainsKey(fovInfo))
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
                // Entries are dropped without calling Dispose on the agents, unlike
                // DeleteUnusedAgent.
                _PatternAgents.Clear();
            }
        }
    }
}
