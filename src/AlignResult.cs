using System.Collections.Generic;
using System.Linq;
using VisionCommon.Agent;

namespace VisionCommon
{
    /// <summary>
    /// Outcome of one alignment: status, correction delta and per-FOV pattern results.
    /// </summary>
    public class AlignResult
    {
        public eDisplayType DisplayType { get; set; }

        public string AlignName { get; set; } = "";

        public eAlignAlgorithm AlignAlgorithm { get; set; }
        
        public int AlignCnt { get; set; }

        public AlignStatus Status { get; set; }

        public AlignDelta Delta { get; set; } = new AlignDelta();

        public Dictionary<FovInfo, PatternResult> PatternResults { get; set; } = new Dictionary<FovInfo, PatternResult>();

        public AlignResult() { }

        public AlignResult(int alignCnt, AlignStatus status, AlignDelta alignDelta, eAlignAlgorithm alignAlgorithm)
        {
            AlignCnt = alignCnt;
            Status = status;
            Delta = alignDelta;
            AlignAlgorithm = alignAlgorithm;
        }

        public AlignResult Clone()
        {
            // Delta is deep-copied, but PatternResults copies only the dictionary: its
            // PatternResult values are shared with the source. FovInfo is not comparable, so the
            // entries are ordered by its unit, subsystem and FOV ids.
            return new AlignResult()
            {
                DisplayType = DisplayType,
                AlignName = AlignName,
                AlignAlgorithm = AlignAlgorithm,
                AlignCnt = AlignCnt,
                Status = Status,
                Delta = Delta.Clone() as AlignDelta,
                PatternResults = PatternResults.OrderBy(item => (item.Key.UnitId, item.Key.SubSysId, item.Key.FovId)).ToDictionary(x => x.Key, x => x.Value),
            };
        }
    }
}
