/*
 * Identifies a pattern by unit, subsystem, FOV, pattern number and sub-pattern number, and derives
 * from them the string id, prefixes and relative folders. Four constructors funnel into the
 * six-argument one. They take the location parts from a SubSysInfo or FovInfo, or directly, and
 * leave FovName empty when none is given. FovName is carried into clones but left out of ToString,
 * the folders, Equals and the hash, so two indexes that differ only in FovName are equal.
 */
using System;
using System.IO;
using static VisionCommon.PositionalInfoUtility;

namespace VisionCommon
{
    public class FovPatternIndex : PatternIndex, ICloneable
    {
        public FovPatternIndex(SubSysInfo subSysInfo, eFovId fovId, int patternId, int patternSubId = 0) :
            this(subSysInfo.UnitId, subSysInfo.SubSysId, fovId, patternId, patternSubId)
        {
        }
        
        public FovPatternIndex(eUnitId unitid, eSubSysId subSysId, eFovId fovId, int patternId, int patternSubId = 0) :
            this(unitid, subSysId, string.Empty, fovId, patternId, patternSubId)
        {  
        }
        
        /// <summary>
        /// The six-argument overload takes fovName before fovId, the reverse of this constructor's
        /// order, so the arguments are swapped when passed on.
        /// </summary>
        public FovPatternIndex(SubSysInfo subSysInfo, eFovId fovId, string fovName, int patternId, int patternSubId = 0) :
            this(subSysInfo.UnitId, subSysInfo.SubSysId, fovName, fovId, patternId, patternSubId)
        { 
        }
        
        public FovPatternIndex(FovInfo fovInfo, string fovName, int patternId, int patternSubId = 0) :
            this(fovInfo.UnitId, fovInfo.SubSysId, fovName, fovInfo.FovId, patternId, patternSubId)
        {
        }


        public eUnitId UnitId { get; set; } = eUnitId.Unit1;
        public eSubSysId SubSysId { get; set; } = eSubSysId.SubSys1;
        public eFovId FovId { get; set; } = eFovId.Fov1;
        public string FovName { get; set; } = string.Empty;

        public FovPatternIndex(eUnitId unitid, eSubSysId subSysId, string fovName, eFovId fovId, int patternId, int patternSubId = 0)
        {
            UnitId = unitid;
            SubSysId = subSysId;
            FovName = fovName;
            FovId = fovId;
            PatternId = patternId;
            PatternSubId = patternSubId;
        }

        public override string GetFullId()
        {
            return ToString();
        }
        public override string ToString()
        {
            // Unit 1, subsystem 0, FOV 3, pattern 4 and sub 2 give "1_0_3_4_2". Each part is the
            // enum's integer value, not its name.
            return $"{(int)UnitId}_{(int)SubSysId}_{(int)FovId}_{PatternId}_{PatternSubId}";
        }

        public string GetPrefix()
        {
            return GetPrefix(UnitId, SubSysId, FovId);
        }

        public static string GetPrefix(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            // The trailing underscore makes "1_0_3_" match only FOV 3, not an id whose FOV part
            // merely begins with 3, such as "1_0_31_".
            return $"{(int)unitId}_{(int)subSysId}_{(int)fovId}_";
        }

        public string GetPatternIdPrefix()
        {
            return GetPatternIdPrefix(UnitId, SubSysId, FovId, PatternId);
        }

        public static string GetPatternIdPrefix(eUnitId unitId, eSubSysId subSysId, eFovId fovId, int patternId)
        {
            return $"{(int)unitId}_{(int)subSysId}_{(int)fovId}_{patternId}_";
        }

        public override string GetSubPatternDirectoryPath()
        {
            // Uses the same part order as the id, so "1_0_3_4_2" maps to folders 1/0/3/4/2 joined
            // with the platform separator; GetPatternDirectoryPath stops before the sub id.
            return Path.Combine(((int)UnitId).ToString(), ((int)SubSysId).ToString(), ((int)FovId).ToString(), PatternId.ToString(), PatternSubId.ToString());
        }

        public string GetPatternDirectoryPath()
        {
            return Path.Combine(((int)UnitId).ToString(), ((int)SubSysId).ToString(), ((int)FovId).ToString(), PatternId.ToString());
        }

        public override object Clone()
        {
            return new FovPatternIndex(UnitId, SubSysId, FovName, FovId, PatternId, PatternSubId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            else
            {
                return Equals(obj as FovPatternIndex);
            }
        }

        public bool Equals(FovPatternIndex patternIndex)
        {
            if (patternIndex == null)
            {
                return false;
            }
            if (System.Object.ReferenceEquals(this, patternIndex))
            {
                return true;
            }

            return ToString() == patternIndex.ToString();
        }

        public override int GetHashCode()
        {
            // Only the parts used by ToString feed the hash, so indexes that are equal by string
            // always share a hash.
            return UnitId.GetHashCode() ^ SubSysId.GetHashCode() ^ FovId.GetHashCode() ^ PatternId.GetHashCode() ^ PatternSubId.GetHashCode();
        }
    }
}
