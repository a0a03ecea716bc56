/*
 * Sequence decision that ignores its context, id, branch list and input and returns the branch
 * name given at construction, whether or not that name is among the branches.
 */
using System.Collections.Generic;
using Aurora.Api;

namespace VisionCommon
{
    public class DefaultDecisionNode
    {
        private string _DefaultDecisionNodeReturn = "";

        public DefaultDecisionNode(string defaultDecisionNodeReturn)
        {
            _DefaultDecisionNodeReturn = defaultDecisionNodeReturn;
        }

        public string DecisionNode(SequenceContext context, string id, ICollection<string> branches, SequenceActionResult param)
        {
            return _DefaultDecisionNodeReturn;
        }
    }
}
