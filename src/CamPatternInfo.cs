/*
 * Holds the settings of one camera-based pattern and routes every id, prefix and path question to
 * its CamPatternIndex. The index is marked JsonIgnore, so a deserialized info has no index until
 * one is assigned, and it must be set before any id or path member is used. Equality and hashing
 * use only the index, so two infos with different names or light settings compare equal when their
 * camera, pattern and sub ids match.
 */
using Newtonsoft.Json;
using System;
namespace VisionCommon
{
    public class CamPatternInfo : PatternInfo, ICloneable
    {
        [JsonIgnore]
        public CamPatternIndex PatternIndex { get; set; }

        public override string GetPatternDirectoryPath()
        {
            return PatternIndex.GetPatternDirectoryPath();
        }

        public override string GetSubPatternDirectoryPath()
        {
            return PatternIndex.GetSubPatternDirectoryPath();
        }

        public override object Clone()
        {
            // Calls Clone on LightInfo, PatternIndex, PreProcParam and FixtureSetting rather than
            // sharing those references, so all four must be non-null here.
            CamPatternInfo patternInfo = new CamPatternInfo();
            patternInfo.PatternType = PatternType;
            patternInfo.PatternName = PatternName;
            patternInfo.IsActivated = IsActivated;
            patternInfo.Description = Description;
            patternInfo.IsQuickFind = IsQuickFind;
            patternInfo.LightInfo = LightInfo.Clone();
            patternInfo.PatternIndex = PatternIndex.Clone() as CamPatternIndex;
            patternInfo.MilSystemId = MilSystemId;
            patternInfo.PreProcParam = PreProcParam.Clone();
            patternInfo.FixtureSetting = FixtureSetting.Clone() as FixtureSetting;

            return patternInfo;
        }



        public override PatternIndex GetPatternIndex()
        {
            return PatternIndex;
        }

        public override string GetFullId()
        {
            return ToString();
        }

        public override string ToString()
        {
            return PatternIndex.ToString();
        }

        public override string GetPrefix()
        {
            return PatternIndex.GetPrefix();
        }

        public override string GetPatternIdPrefix()
        {
            return PatternIndex.GetPatternIdPrefix();
        }

        public override int GetPatternId()
        {
            return PatternIndex.PatternId;
        }

        public override void SetPatternId(int patternId)
        {
            PatternIndex.PatternId = patternId;
        }

        public override int GetPatternSubId()
        {
            return PatternIndex.PatternSubId;
        }

        public override void SetPatternSubId(int patternSubId)
        {
            PatternIndex.PatternSubId = patternSubId;
        }

        public override bool IsMainPattern(string idPrefix)
        {
            // A prefix from GetPatternIdPrefix, such as "2_5_", selects the entry of pattern 5 on
            // camera 2 whose sub id equals MAIN_PATTERN_INDEX. A prefix from GetPrefix, such as
            // "2_", matches the main entries of every pattern on that camera.
            return (GetFullId().StartsWith(idPrefix) && PatternIndex.PatternSubId == PatternConstants.MAIN_PATTERN_INDEX);
        }

        public override bool IsSubPattern(string idPrefix)
        {
            // Uses the same prefix test as IsMainPattern with the sub-id condition negated, so
            // each info matching a prefix is either main or sub, never both.
            return (GetFullId().StartsWith(idPrefix) && PatternIndex.PatternSubId != PatternConstants.MAIN_PATTERN_INDEX);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            else
            {
                return PatternIndex.Equals((obj as CamPatternInfo).PatternIndex);
            }
        }

        public override int GetHashCode()
        {
            return PatternIndex.GetHashCode();
        }
    }
}
