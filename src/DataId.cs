/*
 * Identifies a unit, a subsystem within it, and an align or FOV within that subsystem, layered by
 * composition. AlignInfo and FovInfo wrap a private SubSysInfo, which wraps a private UnitInfo,
 * and the outer properties read and write through to those inner objects. Every constructor and
 * every To... accessor copies the inner object, so a caller's instance is never shared with a
 * layer. Equality, hash codes and keys use only the ids, never the names; ToString shows both.
 */
using System;

namespace VisionCommon
{
    public class AlignInfo
    {
        /// <summary>
        /// 네임스페이스 종속 필드
        /// </summary>
        private SubSysInfo _subSysInfo;

        public eAlignId AlignId { get; set; } = eAlignId.None;

        public string AlignName { get; set; } = string.Empty;

        /// <summary>
        /// The parameterless form starts every layer with None ids and empty names.
        /// </summary>
        public AlignInfo()
        {
            // 네임스페이스 종속.
            _subSysInfo = new SubSysInfo(new UnitInfo(eUnitId.None, ""), eSubSysId.None, "");                      // 초기화
        }

        // 네임스페이스 종속.
        public eUnitId UnitId { get => _subSysInfo.UnitId; set => _subSysInfo.UnitId = value; }
        // 네임스페이스 종속.
        public string UnitName { get => _subSysInfo.UnitName; set => _subSysInfo.UnitName = value; }
        // 네임스페이스 종속.
        public eSubSysId SubSysId { get => _subSysInfo.SubSysId; set => _subSysInfo.SubSysId = value; }
        // 네임스페이스 종속.
        public string SubSysName { get => _subSysInfo.SubSysName; set => _subSysInfo.SubSysName = value; }

        /// <summary>
        /// Builds the unit and subsystem layers from the separate values and hands them to the
        /// other constructor, which stores a copy.
        /// </summary>
        public AlignInfo(eUnitId unitId, string unitName, eSubSysId subSysId, string subSysName, eAlignId alignId, string alignName)
            : this(new SubSysInfo(new UnitInfo(unitId, unitName), subSysId, subSysName), alignId, alignName)
        { }

        public AlignInfo(SubSysInfo subSysInfo, eAlignId alignId, string alignName)
        {
            // Stored as a copy, so later changes to the caller's SubSysInfo do not reach this
            // object, and the setters here do not reach the caller.
            _subSysInfo = subSysInfo.Clone();
            AlignId = alignId;
            AlignName = alignName;
        }

        #region [캡슐화 관련]
        public AlignInfo Clone()
        {
            // Rebuilds each layer from the current property values, so the clone shares no inner
            // object with this one.
            return new AlignInfo(new SubSysInfo(new UnitInfo(UnitId, UnitName), SubSysId, SubSysName), AlignId, AlignName);
        }

        /// <summary>
        /// Key 조회. 
        /// </summary>
        public string GetKey()
        {
            return CreateKey(UnitId, SubSysId, AlignId);
        }

        /// <summary>
        /// 정적 멤버 메서드. 'Key'를 생성
        /// </summary>
        public static string CreateKey(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            // Joins the ids' integer values with underscores: ids casting to 1, 0 and 2 give
            // "1_0_2". FovInfo builds the same format, so an align and a FOV with equal numbers
            // share a key string.
            return $"{(int)unitId}_{(int)subSysId}_{(int)alignId}";
        }

        public override string ToString()
        {
            // Shows each id's number followed by its name, e.g. "1-U_0-S_2-A" for ids 1, 0 and 2
            // named U, S and A.
            return string.Format("{0}-{1}_{2}-{3}_{4}-{5}", (int)UnitId, UnitName, (int)SubSysId, SubSysName, (int)AlignId, AlignName);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not an AlignInfo, null included, becomes null through the cast and
            // compares unequal.
            return Equals(obj as AlignInfo);
        }

        public bool Equals(AlignInfo alignInfo)
        {
            if (alignInfo == null)
                return false;

            // Optimization for a common success case
            if (Object.ReferenceEquals(this, alignInfo))
                return true;

            // Names are left out, so two infos with the same ids and different names are equal.
            return this.UnitId == alignInfo.UnitId &&
                   this.SubSysId == alignInfo.SubSysId &&
                   this.AlignId == alignInfo.AlignId;
        }

        public override int GetHashCode()
        {
            // Built only from the ids of every layer, matching Equals, which also ignores names.
            return _subSysInfo.GetHashCode() ^ AlignId.GetHashCode();
        }
        #endregion [캡슐화 관련]

        #region [네임스페이스 종속적 기능]
        public UnitInfo ToUnitInfo()
        {
            // Both accessors hand out copies, so changing what they return leaves this object as
            // it is.
            return _subSysInfo.ToUnitInfo();
        }

        public SubSysInfo ToSubSysInfo()
        {
            return _subSysInfo.Clone();
        }
        #endregion [네임스페이스 종속적 기능]
    }

    /// <summary>
    /// Uses the same layering and id-only equality as AlignInfo, with a FOV id in place of the
    /// align id. It has no parameterless constructor, and the FOV name defaults to empty.
    /// </summary>
    public class FovInfo
    {
        /// <summary>
        /// 네임스페이스 종속 필드
        /// </summary>
        private SubSysInfo _subSysInfo;

        // 네임스페이스 종속.
        public eUnitId UnitId { get => _subSysInfo.UnitId; set => _subSysInfo.UnitId = value; }
        // 네임스페이스 종속.
        public string UnitName { get => _subSysInfo.UnitName; set => _subSysInfo.UnitName = value; }

        // 네임스페이스 종속.
        public eSubSysId SubSysId { get => _subSysInfo.SubSysId; set => _subSysInfo.SubSysId = value; }
        // 네임스페이스 종속.
        public string SubSysName { get => _subSysInfo.SubSysName; set => _subSysInfo.SubSysName = value; }

        public FovInfo(eUnitId unitId, string unitName, eSubSysId subSysId, string subSysName, eFovId fovId, string fovName="")
            : this(new SubSysInfo(new UnitInfo(unitId, unitName), subSysId, subSysName), fovId, fovName)
        { }

        public eFovId FovId { get; set; } = eFovId.None;

        public string FovName { get; set; } = string.Empty;

        public FovInfo(SubSysInfo subSysInfo, eFovId fovId, string fovName = "")
        {
            _subSysInfo = subSysInfo.Clone();
            FovId = fovId;
            FovName = fovName;
        }

        #region [캡슐화 관련]
        public FovInfo Clone()
        {
            return new FovInfo(new SubSysInfo(new UnitInfo(UnitId, UnitName), SubSysId, SubSysName), FovId, FovName);
        }

        /// <summary>
        /// Key 조회. 
        /// </summary>
        public string GetKey()
        {
            return CreateKey(UnitId, SubSysId, FovId);
        }

        /// <summary>
        /// 정적 멤버 메서드. 'Key'를 생성
        /// </summary>
        public static string CreateKey(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            // Produces unit, subsystem and FOV integers joined by underscores, the same shape as
            // the align key.
            return $"{(int)unitId}_{(int)subSysId}_{(int)fovId}";
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}_{2}-{3}_{4}-{5}", (int)UnitId, UnitName, (int)SubSysId, SubSysName, (int)FovId, FovName);
        }

        public override bool Equals(object obj)
        {
            // Aurora에서 DataItemKey<DataItemValue<> 에서 DataItemValue<> 가 'IEquatable<T>'를 상속.                                 
            return Equals(obj as FovInfo);
        }

        public bool Equals(FovInfo fovInfo)
        {
            if (fovInfo == null) 
                return false;
                
            // Optimization for a common success case
            if (Object.ReferenceEquals(this, fovInfo)) 
                return true;

            // Names are ignored here, as in AlignInfo.
            return this.UnitId == fovInfo.UnitId &&
                   this.SubSysId == fovInfo.SubSysId &&
                   this.FovId == fovInfo.FovId;
        }

        public override int GetHashCode()
        {
            return _subSysInfo.GetHashCode() ^ FovId.GetHashCode();
        }
        #endregion [캡슐화 관련]

        #region [네임스페이스 종속적 기능]
        public UnitInfo ToUnitInfo()
        {
            return _subSysInfo.ToUnitInfo();
        }

        public SubSysInfo ToSubSysInfo()
        {
            return _subSysInfo.Clone();
        }
        #endregion [네임스페이스 종속적 기능]
    }

    /// <summary>
    /// Identifies a subsystem within a unit; it keeps its own copy of the UnitInfo and exposes its
    /// id and name as pass-through properties.
    /// </summary>
    public class SubSysInfo
    {
        /// <summary>
        /// 네임스페이스 종속 필드
        /// </summary>
        private UnitInfo _unitInfo;

        // 네임스페이스 종속.
        public eUnitId UnitId { get => _unitInfo.UnitId; set => _unitInfo.UnitId = value; }
        // 네임스페이스 종속.
        public string UnitName { get => _unitInfo.UnitName; set => _unitInfo.UnitName = value; }    

        public eSubSysId SubSysId { get; set; } = eSubSysId.None;

        public string SubSysName { get; set; } = string.Empty;

        public SubSysInfo(UnitInfo unitInfo, eSubSysId subSysid, string subSysName)
        {
            _unitInfo = unitInfo.Clone();
            SubSysId = subSysid;
            SubSysName = subSysName;
        }

        #region [캡슐화 관련]
        public SubSysInfo Clone()
        {
            return new SubSysInfo(new UnitInfo(UnitId, UnitName), SubSysId, SubSysName);
        }

        /// <summary>
        /// Key 조회. 
        /// </summary>
        public string GetKey()
        {
            return CreateKey(UnitId, SubSysId);
        }

        /// <summary>
        /// 정적 멤버 메서드. 'Key'를 생성
        /// </summary>
        public static string CreateKey(eUnitId unitId, eSubSysId subSysId)
        {
            // Two integers joined by an underscore: ids 1 and 0 give "1_0".
            return $"{(int)unitId}_{(int)subSysId}";
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}_{2}-{3}", (int)UnitId, UnitName, (int)SubSysId, SubSysName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SubSysInfo);
        }

        public bool Equals(SubSysInfo subSysInfo)
        {
            if (subSysInfo == null) return false;

            // Optimization for a common success case
            if (Object.ReferenceEquals(this, subSysInfo)) return true;

            // Only the unit id and subsystem id count; the names can differ freely.
            return UnitId == subSysInfo.UnitId &&
                   SubSysId == subSysInfo.SubSysId;
        }

        public override int GetHashCode()
        {
            // Combines the unit's id hash with the subsystem id hash, consistent with Equals.
            return _unitInfo.GetHashCode() ^ SubSysId.GetHashCode();
        }
        #endregion [캡슐화 관련]

        #region [네임스페이스 종속적 기능]
        public UnitInfo ToUnitInfo()
        {
            // Returns a copy, so callers cannot change the unit held here.
            return _unitInfo.Clone();
        }
        #endregion [네임스페이스 종속적 기능]
    }

    /// <summary>
    /// Innermost layer: a unit id and name. Equality, hash code and key all rest on the id alone.
    /// </summary>
    public class UnitInfo
    {
        public eUnitId UnitId { get; set; } = eUnitId.None;

        public string UnitName { get; set; } = string.Empty;

        public UnitInfo(eUnitId unitId, string unitName)
        {
            UnitId = unitId;
            UnitName = unitName;
        }

        #region [캡슐화 관련]
        public UnitInfo Clone()
        {
            return new UnitInfo(UnitId, UnitName);
        }

        /// <summary>
        /// Key 조회. 
        /// </summary>
        public string GetKey()
        {
            return CreateKey(UnitId);
        }

        /// <summary>
        /// 정적 멤버 메서드. 'Key'를 생성
        /// </summary>
        public static string CreateKey(eUnitId unitId)
        {
            // The key is just the id's integer value as text, e.g. "1".
            return string.Format("{0}", (int)unitId);
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}", (int)UnitId, UnitName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UnitInfo);
        }

        public bool Equals(UnitInfo unitInfo)
        {
            if (unitInfo == null) return false;

            // Optimization for a common success case
            if (Object.ReferenceEquals(this, unitInfo)) return true;

            return this.UnitId == unitInfo.UnitId;
        }

        public override int GetHashCode()
        {
            return UnitId.GetHashCode();
        }
        #endregion [캡슐화 관련]
    }
}
