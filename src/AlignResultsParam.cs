/*
 * Bundles two integer-keyed dictionaries, measurement results and align results, into one
 * parameter object; the constructor stores the given references, so later changes to those
 * dictionaries show through it.
 */
using System.Collections.Generic;

namespace VisionCommon
{
    public class AlignResultsParam
    {
        public Dictionary<int, BaseResult> MeasureResults { get; set; }

        public Dictionary<int, AlignResult> AlignResults { get; set; }

        public AlignResultsParam(Dictionary<int, BaseResult> measureResults, Dictionary<int, AlignResult> alignResults)
        {
            MeasureResults = measureResults;
            AlignResults = alignResults;
        }
    }
}
