/*
 * Identifies one pattern by unit, sub-system, FOV, camera, pattern id and sub id, and turns that
 * identity into ids, prefixes and folder paths. Every string form and the hash follow the global
 * UseCamPattern flag. When it is off, the unit/sub-system/FOV triple is used; when it is on, only
 * the camera id is, so patterns of different FOVs on one camera share a folder and compare equal.
 * FovName is carried along but is never part of identity.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace VisionCommon
{
    public class PatternIndex : ICloneable
    {
        public string FovName { get; set; } = string.Empty;
        public eUnitId UnitId { get; set; }
        public eSubSysId SubSysId { get; set; }
        public eFovId FovId { get; set; }
        public eCamId CamId { get; set; }

        public int PatternId { get; set; }
        public int PatternSubId { get; set; }

        public PatternIndex(SubSysInfo subSysInfo, eFovId fovId, int patternId, int patternSubId = 0)
            : this(subSysInfo.UnitId, subSysInfo.SubSysId, fovId, patternId, patternSubId) { }

        public PatternIndex(eUnitId unitid, eSubSysId subSysId, eFovId fovId, int patternId, int patternSubId = 0)
            : this(unitid, subSysId, string.Empty, fovId, patternId, patternSubId) { }

        public PatternIndex(SubSysInfo subSysInfo, eFovId fovId, string fovName, int patternId, int patternSubId = 0)
            : this(subSysInfo.UnitId, subSysInfo.SubSysId, fovName, fovId, patternId, patternSubId) { }

        public PatternIndex(FovInfo fovInfo, string fovName, int patternId, int patternSubId = 0)
            : this(fovInfo.UnitId, fovInfo.SubSysId, fovName, fovInfo.FovId, patternId, patternSubId) { }

        /// <summary>
        /// All other constructors end here. CamId is always looked up from the camera recipe for
        /// the unit, sub-system and FOV, so constructing or cloning needs that recipe to resolve.
        /// </summary>
        public PatternIndex(eUnitId unitid, eSubSysId subSysId, string fovName, eFovId fovId, int patternId, int patternSubId = 0)
        {
            this.UnitId = unitid;
            this.SubSysId = subSysId;
            this.FovName = fovName;
            this.FovId = fovId;
            this.CamId = VisionRecipeManager.GetCamRecipe(unitid, subSysId, fovId).CamId;
            this.PatternId = patternId;
            this.PatternSubId = patternSubId;
        }

        public string GetFullId()
        {
            return this.ToString();
        }

        public override string ToString()
        {
            // Example: unit 1, sub-system 2, FOV 3, pattern 4, sub 0 gives 1_2_3_4_0; with
            // UseCamPattern on and camera 5 it gives 5_4_0.
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return $"{(int)UnitId}_{(int)SubSysId}_{(int)FovId}_{PatternId}_{PatternSubId}";
            else
                return $"{(int)CamId}_{PatternId}_{PatternSubId}";
        }

        public string GetPrefix()
        {
            return GetPrefix(this.UnitId, this.SubSysId, this.FovId);
        }

        public static string GetPrefix(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return $"{(int)unitId}_{(int)subSysId}_{(int)fovId}_";
            else
            {
                var camId = VisionRecipeManager.GetCamRecipe(unitId, subSysId, fovId).CamId;
                return $"{(int)camId}_";
            }
        }

        public string GetPatternIdPrefix()
        {
            // The trailing underscore keeps pattern 4's prefix 1_2_3_4_ from matching ids of
            // pattern 41 such as 1_2_3_41_0.
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return $"{(int)UnitId}_{(int)SubSysId}_{(int)FovId}_{PatternId}_";
            else
                return $"{(int)CamId}_{PatternId}_";
        }

        public string GetSubPatternDirectoryPath()
        {
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return Path.Combine(new string[] { ((int)UnitId).ToString(), ((int)SubSysId).ToString(), ((int)FovId).ToString(), PatternId.ToString(), PatternSubId.ToString() });
            else
                return Path.Combine(((int)CamId).ToString(), PatternId.ToString(), PatternSubId.ToString());
        }

        public string GetPatternDirectoryPath()
        {
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return Path.Combine(((int)UnitId).ToString(), ((int)SubSysId).ToString(), ((int)FovId).ToString(), PatternId.ToString());
            else
                return Path.Combine(((int)CamId).ToString(), PatternId.ToString());
        }

        public object Clone()
        {
            // CamId is not copied; the constructor recomputes it from the recipe.
            return new PatternIndex(UnitId, SubSysId, FovName, FovId, PatternId, PatternSubId);
        }

        public override bool Equals(object obj)
        {
            // An exact type match is required, so a derived instance never equals a base one.
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            return Equals(obj as PatternIndex);
        }

        public bool Equals(PatternIndex patternIndex)
        {
            if (patternIndex == null)
                return false;

            if (Object.ReferenceEquals(this, patternIndex))
                return true;

            // Compares the mode-dependent ToString ids, so in camera mode unit, sub-system and FOV
            // do not matter. The underscore separators keep different numbers from running
            // together into the same string.
            return this.ToString() == patternIndex.ToString();
        }

        /// <summary>
        /// Hashes the same fields that ToString uses in each mode, matching Equals. Switching
        /// UseCamPattern, or changing PatternId or PatternSubId, while an instance is a dictionary
        /// key changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (VisionSettingManager.VisionSetting.UseCamPattern == false)
                return UnitId.GetHashCode() ^ SubSysId.GetHashCode() ^ FovId.GetHashCode() ^ PatternId.GetHashCode() ^ PatternSubId.GetHashCode();
            else
                return CamId.GetHashCode() ^ PatternId.GetHashCode() ^ PatternSubId.GetHashCode();
        }
    }
}
