/*
 * Sequence action that ignores its context, id and input and returns one fixed result: the one
 * given to the constructor, or SequenceAction.Ok() when the parameterless constructor is used.
 */
using Aurora.Api;

namespace VisionCommon
{
    public class DefaultActionNode
    {
        private SequenceActionResult _DefaultActionNodeReturn = SequenceAction.Ok();

        public DefaultActionNode(SequenceActionResult defaultActionNodeReturn)
        {
            _DefaultActionNodeReturn = defaultActionNodeReturn;
        }

        public DefaultActionNode() { }

        public SequenceActionResult ActionNode(SequenceContext context, string id, SequenceActionResult param)
        {
            return _DefaultActionNodeReturn;
        }
    }
}
