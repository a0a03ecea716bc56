/*
 * Keeps at most one pattern agent per camera id in a static dictionary, and every method takes the
 * same private lock around its reads and writes. SetAgent registers agents, GetAgent looks them
 * up, and DeleteUnusedAgent prunes them against the current camera list, disposing each agent it
 * drops. GetAgent returns null while the UseCamPattern setting is off, even for registered
 * cameras.
 */
using System.Collections.Generic;
using System.Linq;

namespace VisionCommon
{
    public static class CamPatternAgentManager
    {
        public static void SetAgent(eCamId camId, PatternAgentBase patternAgent)
        {
            lock (_lock)
            {
                // A second SetAgent call for a camera already held is ignored: the first agent
                // stays and the new one is not stored.
                if (!_PatternAgents.ContainsKey(camId))
                {
                    _PatternAgents.Add(camId, patternAgent);
                }
            }
        }

        public static PatternAgentBase GetAgent(eCamId camId)
        {
            lock (_lock)
            {
                if (VisionSettingManager.VisionSetting.UseCamPattern)
                {
                    if (_PatternAgents.ContainsKey(camId))
                    {
                        return _PatternAgents[camId];
                    }
                }
            }

            return null;
        }


        public static void DeleteUnusedAgent(List<eCamId> newCamIds)
        {
            lock (_lock)
            {
                // The keys are copied with ToList first, because removing entries while
                // enumerating the live key collection would throw.
                foreach (var camId in _PatternAgents.Keys.ToList())
                {
                    if (!newCamIds.Contains(camId))
                    {
                        _PatternAgents[camId].Dispose();
                        _PatternAgents.Remove(camId);
                    }
                }
            }
        }

        public static bool IsNewCamId(eCamId camId)
        {
            lock (_lock)
            {
                if (!_PatternAgents.ContainsKey(camId))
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

        //CamId, PatternAgent
        public static Dictionary<eCamId, PatternAgentBase> _PatternAgents = new Dictionary<eCamId, PatternAgentBase>();
    }
}
