/*
 * Defines recipe objects for direction, attach inspection, and per-align settings for target
 * distance, retry, offset, limits, processing and inspection. Every class copies through a Clone
 * that builds a new instance: classes with CopyTo route Clone through it, and the rest fill their
 * copies in object initializers. The X and Y values of the align settings, and the
 * pattern-distance error range, carry the coordinate-unit converter attribute, so a property grid
 * shows them in the configured unit; T values carry none. ProcParams also maps each eProcFovType
 * to its FOV and Proc counts.
 */
using System;
using System.Linq;
using PropertyTools.DataAnnotations;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;

namespace VisionCommon
{
    #region 네임스페이스 파일 종속적 구현

    /// <summary>
    /// Carries a single coordinate system; a copy receives the result of its Clone.
    /// </summary>
    public class DirectorRecipe : ICloneCopy<DirectorRecipe>, ICloneable
    {
        public CoordSystem CoordSystem { get; set; } = new CoordSystem();

        public DirectorRecipe Clone()
        {
            return (this as ICloneable).Clone() as DirectorRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            DirectorRecipe target = new DirectorRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion

        public void CopyTo(DirectorRecipe target)
        {
            target.CoordSystem = this.CoordSystem.Clone() as CoordSystem;
        }
    }

    /// <summary>
    /// Wraps the attach-inspection recipe, which has no initializer and so starts null.
    /// </summary>
    public class InspRecipe : ICloneCopy<InspRecipe>, ICloneable
    {
        public AttachInspRecipe AttachInspRecipe { get; set; }

        public InspRecipe Clone()
        {
            return (this as ICloneable).Clone() as InspRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            InspRecipe target = new InspRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion

        public void CopyTo(InspRecipe target)
        {
            // Copied only when this recipe has one. A target copied from a recipe without one
            // keeps whatever it already held, and a fresh clone keeps null.
            if (this.AttachInspRecipe != null)
                target.AttachInspRecipe = this.AttachInspRecipe.Clone();
        }
    }

    /// <summary>
    /// One width spec and one height spec, each with an error range; the four doubles copy
    /// directly.
    /// </summary>
    public class AttachInspParam : ICloneCopy<AttachInspParam>, ICloneable
    {
        public double SpecW { get; set; }
        public double ErrRangeW { get; set; }
        public double SpecH { get; set; }
        public double ErrRangeH { get; set; }

        public AttachInspParam Clone()
        {
            return (this as ICloneable).Clone() as AttachInspParam;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            AttachInspParam target = new AttachInspParam();
            this.CopyTo(target);
            return target;
        }
        #endregion

        public void CopyTo(AttachInspParam target)
        {
            target.SpecW = SpecW;
            target.ErrRangeW = ErrRangeW;
            target.SpecH = SpecH;
            target.ErrRangeH = ErrRangeH;
        }
    }

    public class AttachInspRecipe : ICloneCopy<AttachInspRecipe>, ICloneable
    {
        public eAttachInspFovType AttachInspFovType { get; set; }

        /// <summary>
        /// In micrometre mode the converter shows scaled copies, so the stored values stay in
        /// millimetres.
        /// </summary>
        [Converter(typeof(CoordUnitAttachInspParamsConverter))]
        public ObservableCollection<AttachInspParam> AttachInspParams { get; set; } = new ObservableCollection<AttachInspParam>();

        public AttachInspRecipe Clone()
        {
            return (this as ICloneable).Clone() as AttachInspRecipe;
        }

        object ICloneable.Clone()
        {
            AttachInspRecipe target = new AttachInspRecipe();
            this.CopyTo(target);
            return target;
        }

        public void CopyTo(AttachInspRecipe target)
        {
            target.AttachInspFovType = this.AttachInspFovType;

            // Each param is cloned into a new list and wrapped in a new collection, so edits to
            // the copy's items or list leave this recipe untouched.
            var attachInspParams = this.AttachInspParams.Select(x => x.Clone()).ToList();
            target.AttachInspParams = new ObservableCollection<AttachInspParam>(attachInspParams);
        }
    }

    /// <summary>
    /// Per-alignment settings. All sub-objects are cloned on copy.
    /// </summary>
    public class AlignRecipe : ICloneCopy<AlignRecipe>, ICloneable
    {
        /// <summary>
        /// No code here assigns AlignId on construction, so it keeps the enum default until set.
        /// </summary>
        public eAlignId AlignId { get; set; }

        /// <summary>
        /// Left empty until the SubSysRecipe add handler names it after its AlignId.
        /// </summary>
        public string AlignName { get; set; }

        /// <summary>
        /// Backup 전용. Align별로 존재하는지 확인.
        /// </summary>
        public AlignThetaOrigin AlignThetaOrigin { get; set; } = new AlignThetaOrigin();

        /// <summary>
        /// Every settings group starts as a new instance, so CopyTo on a freshly built recipe finds
        /// none of them null.
        /// </summary>
        public AlignTgtDist AlignTgtDist { get; set; } = new AlignTgtDist();

        public AlignRetry AlignRetry { get; set; } = new AlignRetry();

        public AlignOffset AlignOffset { get; set; } = new AlignOffset();

        public AlignLimit AlignLimit { get; set; } = new AlignLimit();

        public ProcParams ProcParams { get; set; } = new ProcParams();

        public InspParams InspParams { get; set; } = new InspParams();

        public AlignRecipe Clone()
        {
            return (this as ICloneable).Clone() as AlignRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            AlignRecipe target = new AlignRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion

        /// <summary>
        /// A null settings object on this recipe throws, and a Clone result of another type becomes
        /// null through the as cast.
        /// </summary>
        public void CopyTo(AlignRecipe target)
        {
            target.AlignId = this.AlignId;
            target.AlignName = this.AlignName;
            target.AlignThetaOrigin = this.AlignThetaOrigin.Clone() as AlignThetaOrigin;
            target.AlignTgtDist = this.AlignTgtDist.Clone() as AlignTgtDist;
            target.AlignRetry = this.AlignRetry.Clone() as AlignRetry;
            target.AlignOffset = this.AlignOffset.Clone() as AlignOffset;
            target.AlignLimit = this.AlignLimit.Clone() as AlignLimit;
            target.ProcParams = this.ProcParams.Clone() as ProcParams;
            target.InspParams = this.InspParams.Clone() as InspParams;
        }
    }

    /// <summary>
    /// Backup 전용으로만 사용하며, 실제 정렬 진행 시 Params 정보 변경 없음.
    /// </summary>
    public class AlignThetaOrigin : ICloneable
    {
        /// <summary>
        /// 정렬측정 Align Theta Origin 좌표
        /// </summary>
        public StaticPoint Offset { get; set; } = new StaticPoint();

        #region [ICloneable]
        /// <summary>
        /// Public Clone, unlike the recipe classes, which implement it explicitly; the offset is
        /// set to its own Clone result.
        /// </summary>
        public object Clone()
        {
            return new AlignThetaOrigin()
            {
                Offset = this.Offset.Clone() as StaticPoint
            };
        }
        #endregion
    }

    public class AlignTgtDist : ICloneable
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// The converter attribute routes DistX and DistY through CoordUnitValueConverter for
        /// display and entry; DistT has none and shows as stored.
        /// </summary>
        [Converter(typeof(CoordUnitValueConverter))]
        public double DistX { get; set; }

        [Converter(typeof(CoordUnitValueConverter))]
        public double DistY { get; set; }

        public double DistT { get; set; }

        #region [ICloneable]
        public object Clone()
        {
            return new AlignTgtDist()
            {
                Enabled = this.Enabled,
                DistX = this.DistX,
                DistY = this.DistY,
                DistT = this.DistT
            };
        }
        #endregion
    }

    public class AlignRetry : ICloneable
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// The defaults (0.5 for X and Y, 0.2 for T) are stored values; in micrometre mode, X and Y
        /// are displayed converted.
        /// </summary>
        [Converter(typeof(CoordUnitValueConverter))]
        public double RangeX { get; set; } = 0.5;

        [Converter(typeof(CoordUnitValueConverter))]
        public double RangeY { get; set; } = 0.5;

        public double RangeT { get; set; } = 0.2;

        /// <summary>
        /// RetryCnt 횟수 Ex) 2회 - MinPoint Retry지점
        ///                    3회 - MaxPoint Retry지점 
        /// </summary>
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eRetryCnt RetryCnt { get; set; } = eRetryCnt.Cnt_2;

        #region [ICloneable]
        public object Clone()
        {
            return new AlignRetry()
            {
                Enabled = this.Enabled,
                RangeX = this.RangeX,
                RangeY = this.RangeY,
                RangeT = this.RangeT,
                RetryCnt = this.RetryCnt
            };
        }
        #endregion
    }

    public class AlignOffset : ICloneable
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// Same pattern as the target distance: X and Y go through the unit converter, and T does
        /// not.
        /// </summary>
        [Converter(typeof(CoordUnitValueConverter))]
        public double OffsetX { get; set; }

        [Converter(typeof(CoordUnitValueConverter))]
        public double OffsetY { get; set; }

        public double OffsetT { get; set; }

        #region [ICloneable]
        public object Clone()
        {
            return new AlignOffset()
            {
                Enabled = this.Enabled,
                OffsetX = this.OffsetX,
                OffsetY = this.OffsetY,
                OffsetT = this.OffsetT
            };
        }
        #endregion
    }

    public class AlignLimit : ICloneable
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// The defaults 3, 3 and 1 are stored as given; X and Y are displayed through the unit
        /// converter.
        /// </summary>
        [Converter(typeof(CoordUnitValueConverter))]
        public double LimitX { get; set; } = 3;
        
        [Converter(typeof(CoordUnitValueConverter))]
        public double LimitY { get; set; } = 3;

        public double LimitT { get; set; } = 1;

        #region [ICloneable]
        public object Clone()
        {
            return new AlignLimit()
            {
                Enabled = this.Enabled,
                LimitX = this.LimitX,
                LimitY = this.LimitY,
                LimitT = this.LimitT
            };
        }
        #endregion
    }

    public class ProcParams : ICloneable
    {
        /// <summary>
        /// Hidden from the property grid by BrowsableAttribute(false), yet Clone still copies it; a
        /// new ProcParams builds its own instance.
        /// </summary>
        [BrowsableAttribute(false)]
        public LightRetryParams LightRetryParams { get; set; } = new LightRetryParams();

        public bool ForceOkEnabled { get; set; }

        public bool FirstTeachingMoveEnabled { get; set; }

        public bool AlignDeltaMoveEnabled { get; set; }

        public bool FixedLineIntersections { get; set; }

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eProcFovType ProcFovType { get; set; }

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eAlignMode AlignMode { get; set; }

        public eAlignAlgorithm AlignAlgorithm { get; set; }

        /// <summary>
        /// eAlignAxis.XYT 가 Default 값.
        /// </summary>
        public eAlignAxis AlignAxis { get; set; } = eAlignAxis.XYT;

        #region [ICloneable]
        /// <summary>
        /// LightRetryParams takes its own Clone; the remaining flags and enums copy directly.
        /// </summary>
        public object Clone()
        {
            return new ProcParams()
            {
                LightRetryParams = LightRetryParams.Clone() as LightRetryParams,

                ForceOkEnabled = ForceOkEnabled,
                FirstTeachingMoveEnabled = FirstTeachingMoveEnabled,
                AlignDeltaMoveEnabled = AlignDeltaMoveEnabled,
                FixedLineIntersections = FixedLineIntersections,

                ProcFovType = ProcFovType,

                AlignMode = AlignMode,

                AlignAlgorithm = AlignAlgorithm,

                AlignAxis = AlignAxis
            };
        }
        #endregion

        /// <summary>
        /// ProcFovType별 Fov 개수 정보
        /// </summary>
        public static int GetFovNum(eProcFovType procFovType)
        {
            // Counts FOVs per eProcFovType. For example, C1_F1_M2R gives 1 FOV while GetProcNum
            // gives it 2, and C2_F4_MV gives 4 FOVs with a Proc count of 1.
            switch (procFovType)
            {
                case eProcFovType.C1_F1_M2C:
                case eProcFovType.C1_F1_M2R:
                case eProcFovType.C1_F1_AP2_A2:
                case eProcFovType.C1_F1_SPN_AN:
                    return 1;

                case eProcFovType.C1_F2_MV:
                case eProcFovType.C2_F2:
                    return 2;

                case eProcFovType.C1_F4_MV:
                case eProcFovType.C2_F4_MV:
                case eProcFovType.C4_F4:
                    return 4;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// ProcFovType별 Proc 개수 정보
        /// </summary>
        public static int GetProcNum(eProcFovType procFovType)
        {
            // Types not listed, such as a new enum member, return 0 here and in GetFovNum, so a
            // new type needs a case in both switches.
            switch (procFovType)
            {
                case eProcFovType.C1_F1_M2C:
                case eProcFovType.C1_F2_MV:
                case eProcFovType.C2_F2:
                case eProcFovType.C1_F4_MV:
                case eProcFovType.C2_F4_MV:
                case eProcFovType.C4_F4:
                case eProcFovType.C1_F1_SPN_AN:
                    return 1;

                case eProcFovType.C1_F1_M2R:
                case eProcFovType.C1_F1_AP2_A2:
                    return 2;
                    
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Light retry settings: only the mode has a non-zero default, and all five values copy in
    /// Clone.
    /// </summary>
    public class LightRetryParams : ICloneable
    {
        public bool LightRetryEnabled { get; set; }

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eLightRetryMode LightRetryMode { get; set; } = eLightRetryMode.Ratio_Swing;

        public int LightRetryStep { get; set; }

        /// <summary>
        /// DisplayName labels the ratio as a percentage in the grid; there is no converter, so the
        /// value is stored as entered.
        /// </summary>
        [DisplayName("LightRetryRatio(%)")]
        public double LightRetryRatio { get; set; }

        public int LightRetryCount { get; set; }

        #region [ICloneable]
        public object Clone()
        {
            return new LightRetryParams()
            {
                LightRetryEnabled = this.LightRetryEnabled,
                LightRetryMode = this.LightRetryMode,
                LightRetryStep = this.LightRetryStep,
                LightRetryRatio = this.LightRetryRatio,
                LightRetryCount = this.LightRetryCount
            };
        }
        #endregion
    }

    /// <summary>
    /// Holds the inspection switches plus the pattern-distance check; a new instance holds a fresh
    /// PatternDistanceParam.
    /// </summary>
    public class InspParams : ICloneable
    {
        public bool CodeEnabled { get; set; }
        
        /// <summary>
        /// Inspection 실패시 FallIntoEdge 처리가 되더라도
        /// Result는 NG.
        /// </summary>
        public bool PatternExistEnabled { get; set; }

        /// <summary>
        /// Pattern간 거리가 벌어진 정도를 검사.
        /// </summary>
        public PatternDistanceParam PatternDistanceParam { get; set; } = new PatternDistanceParam();

        #region [ICloneable]
        public object Clone()
        {
            // PatternDistanceParam takes its own Clone; the two flags copy directly.
            return new InspParams()
            {
                CodeEnabled = this.CodeEnabled,
                PatternExistEnabled = this.PatternExistEnabled,
                PatternDistanceParam = this.PatternDistanceParam.Clone() as PatternDistanceParam
            };
        }
        #endregion
    }

    public class PatternDistanceParam : ICloneable
    {
        public bool Enabled { get; set; }

        /// <summary>
        /// ErrRange defaults to 1 and is displayed through the unit converter, like the X and Y
        /// lengths.
        /// </summary>
        [Converter(typeof(CoordUnitValueConverter))]
        public double ErrRange { get; set; } = 1;

        #region [ICloneable]
        public object Clone()
        {
            return new PatternDistanceParam()
            {
                Enabled = this.Enabled,
                ErrRange = this.ErrRange
            };
        }
        #endregion
    }

    #endregion 네임스페이스 종속적 구현


}
