// Stand-in for the host framework's sequence engine types (Aurora.Api): the builder that a
// sub-sequence returns and the node delegates. The engine that runs them is the host's.
using System.Collections.Generic;

namespace Aurora.Api
{
    public class SequenceContext { }

    public class SequenceActionResult
    {
        public bool IsOk { get; set; }
        public string Message { get; set; }
    }

    public static class SequenceAction
    {
        public static SequenceActionResult Ok() => new SequenceActionResult { IsOk = true };
    }

    public delegate SequenceActionResult DoAction(SequenceContext context, string id, SequenceActionResult param);

    public delegate string DoDecision(SequenceContext context, string id, ICollection<string> branches, SequenceActionResult param);

    public class SequenceBuilder
    {
        public string Name { get; }

        public SequenceBuilder(string name)
        {
            Name = name;
        }
    }

    public enum TactTimeType
    {
        Grab = 0,
        Find,
        Align,
        Total,
    }
}
