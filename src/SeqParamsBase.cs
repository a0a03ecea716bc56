/*
 * Carries a sequence mode, set at construction and settable afterwards.
 */
namespace VisionCommon
{
    public class SeqParamsBase
    {
        public eSeqMode SeqMode { get; set; }

        public SeqParamsBase(eSeqMode seqMode)
        {
            SeqMode = seqMode;
        }
    }
}
