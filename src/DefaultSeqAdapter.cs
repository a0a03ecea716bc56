/*
 * Sequence adapters map node names to action and decision delegates, which subclasses register
 * through the protected setters. Looking up an unknown name logs an error and returns the caller's
 * default, or null if none was passed. DefaultSeqAdapter registers nothing, so every lookup on it
 * takes that fallback path.
 */
using System.Collections.Generic;

using Aurora.Api;

namespace VisionCommon
{
    class DefaultSeqAdapter : SeqAdapter
    {
        public DefaultSeqAdapter() : base(typeof(DefaultSeqAdapter).Name)
        {
        }
    }

    public abstract class SeqAdapter
    {
        protected Logger _logger;

        private Dictionary<string, DoAction> _actionNodeMap = new Dictionary<string, DoAction>();
        private Dictionary<string, DoDecision> _decisionNodeMap = new Dictionary<string, DoDecision>();

        public SeqAdapter(string logTag)
        {
            _logger = new Logger(logTag);
        }

        public DoAction GetActionNode(string nodeName, DoAction defaultNode = null)
        {
            return GetNode(nodeName, _actionNodeMap, defaultNode);
        }

        public DoDecision GetDecisionNode(string nodeName, DoDecision defaultNode = null)
        {
            return GetNode(nodeName, _decisionNodeMap, defaultNode);
        }

        private T GetNode<T>(string nodeName, Dictionary<string, T> map, T defaultNode)
        {
            if (map.ContainsKey(nodeName))
            {
                return map[nodeName];
            }
            // A missing node is logged as an error but not thrown, so callers must cope with the
            // default, possibly null, coming back.
            _logger.FuncE("Node does NOT exist : " + nodeName);
            return defaultNode;
        }

        protected void SetActionNode(string nodeName, DoAction node)
        {
            SetNode(nodeName, node, _actionNodeMap);
        }

        protected void SetDeicisionNode(string nodeName, DoDecision node)
        {
            SetNode(nodeName, node, _decisionNodeMap);
        }

        private void SetNode<T>(string nodeName, T node, Dictionary<string, T> map)
        {
            // The first node registered under a name wins; later registrations under that name are
            // logged at info level and ignored.
            if (!map.ContainsKey(nodeName))
            {
                map[nodeName] = node;
            }
            else
            {
                _logger.I("Node already exist : " + nodeName);
            }
        }
    }
}
