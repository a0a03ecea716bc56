/*
 * Carries the outcome of one pattern search: status, found results, search region, timing and
 * optional extra data. ToString lists the results one per line. Clone gives a copy with its own
 * result list and a cloned region and index.
 */
using System.Collections.Generic;

namespace VisionCommon
{
    public class PatternResult
    {
        public PatternIndex PatternIndex { get; set; }
        public ePatternType PatternType { get; set; }
        public string PatternName { get; set; } = string.Empty;
        public eFoundStatus Status { get; set; } = eFoundStatus.NotFound;
        public IEnumerable<BaseResult> Results { get; set; }
        public ROI FindRoi { get; set; }
        public double TactTimeInMilliSec { get; set; }
        public object MoreInfo { get; set; }
        public eFovId FovId { get; set; } = eFovId.None;

        public override string ToString()
        {
            string str = string.Empty;
            // Example: NotFound or a null Results gives an empty string; two results a and b give
            // Position[0] : a and Position[1] : b on separate lines.
            if (Status != eFoundStatus.NotFound)
            {
                int i = 0;
                if (Results != null)
                {
                    foreach (var result in Results)
                    {
                        if (i != 0)
                            str += "\n";
                        str += $"Position[{i}] : {result}";
                        i++;
                    }
                }
            }

            return str;
        }

        public PatternResult Clone()
        {
            return new PatternResult()
            {
                PatternIndex = PatternIndex.Clone() as PatternIndex,
                PatternType = PatternType,
                PatternName = this.PatternName,
                Status = Status,
                Results = Results != null ? new List<BaseResult>(Results) : null,
                FindRoi = FindRoi?.Clone() as ROI,
                TactTimeInMilliSec = TactTimeInMilliSec,
                MoreInfo = MoreInfo,
                FovId = this.FovId
            };
        }
    }
}
