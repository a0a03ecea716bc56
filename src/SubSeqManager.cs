/*
 * Builds a named sequence from an object that must be a SubSeqBase. One process-wide lock keeps
 * Builder calls from overlapping.
 */
using Aurora.Api;
using Newtonsoft.Json;

namespace VisionCommon
{
    public class SubSeqManager
    {
        static Logger _Logger = new Aurora.Api.Logger("SubSeqManager");

        private static readonly object _Lock = new object();
        public static SequenceBuilder CreateSubSeqBuilder(object seqObj, string subSeqName)
        {
            lock (_Lock)
            {
                var subSeq = seqObj as SubSeqBase;
                return subSeq.Builder(subSeqName);
            }
        }
    }
}
