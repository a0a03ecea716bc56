/*
 * Defines the recipe parts kept per FOV and per subsystem: calibration geometry, coordinate
 * conversion, pattern tracking, auto focus, calibration setup, center tuning and vision repeat.
 * Most classes implement ICloneCopy, where Clone makes an empty instance and hands it to CopyTo,
 * so both paths share one list of fields. CopyTo stores the result of each nested object's own
 * Clone rather than the source's reference. Container parts clone their children, and where CopyTo
 * uses ?. a null child stays null in the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aurora.Api.Devices;
using PropertyTools.DataAnnotations;

namespace VisionCommon
{
    #region FOV
    public class CalFovRecipe : ICloneCopy<CalFovRecipe>
    {
        public eFovCoordPos FovCoordPos { get; set; } = eFovCoordPos.None;
        public StaticPoint FovCenter { get; set; } = new StaticPoint();
        public StaticPoint FovCenterOffset { get; set; } = new StaticPoint();
        public Angle ErrRotationX { get; set; } = new Angle();
        public StaticPoint PixelSize { get; set; } = new StaticPoint();
        public int PatternId { get; set; }
        public bool IsFovPattern { get; set; } = true;

        public CalFovRecipe Clone()
        {
            // Goes through the explicit ICloneable implementation so the typed and untyped Clone
            // give the same result.
            return (this as System.ICloneable).Clone() as CalFovRecipe;
        }

        object System.ICloneable.Clone()
        {
            CalFovRecipe recipe = new CalFovRecipe(); 
            this.CopyTo(recipe);
            return recipe;
        }

        /// <summary>
        /// Object members are replaced with their Clone results and value members are assigned. The
        /// four object members must be non-null, since each is cloned without a null check.
        /// </summary>
        public void CopyTo(CalFovRecipe target)
        {
            target.FovCoordPos = this.FovCoordPos;
            target.FovCenter = (this.FovCenter.Clone() as StaticPoint);
            target.FovCenterOffset = (this.FovCenterOffset.Clone() as StaticPoint);
            target.ErrRotationX = this.ErrRotationX.Clone() as Angle;
            target.PixelSize = (this.PixelSize.Clone() as StaticPoint);
            target.PatternId = this.PatternId;
            target.IsFovPattern = this.IsFovPattern;
        }
    }
    #endregion // FOV

    #region Coord Conv
    public class CoordConvRecipe : ICloneCopy<CoordConvRecipe>
    {
        public CoordSystem CoordSystem { get; set; } = new CoordSystem();

        public CoordConvRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as CoordConvRecipe;
        }

        object System.ICloneable.Clone()
        {
            CoordConvRecipe recipe = new CoordConvRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(CoordConvRecipe target)
        {
            // CoordSystem must be non-null; the target receives its Clone result, not the source's
            // instance.
            target.CoordSystem = this.CoordSystem.Clone() as CoordSystem;
        }
    }
    #endregion // Coord. Conv

    #region Align
    public class TrackingParam : ICloneable
    {
        public bool Enabled { get; set; } = true;
        public int Count { get; set; } = 20;

        /// <summary>
        /// Both members are value types, so the new object copies them completely.
        /// </summary>
        public object Clone()
        {
            return new TrackingParam()
            {
                Enabled = this.Enabled,
                Count = this.Count,
            };
        }
    }

    public class PatternRecipe : ICloneCopy<PatternRecipe>
    {
        public TrackingParam TrackingParam { get; set; } = new TrackingParam();
        public System.Collections.ObjectModel.ObservableCollection<ProcPatternInfo> ProcPatternInfos { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ProcPatternInfo>();

        public PatternRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as PatternRecipe;
        }

        object System.ICloneable.Clone()
        {
            PatternRecipe recipe = new PatternRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(PatternRecipe target)
        {
            // TrackingParam must be non-null, because it is cloned without a check.
            target.TrackingParam = this.TrackingParam.Clone() as TrackingParam;
            // Each entry is cloned into a new ObservableCollection, so adding to or removing from
            // the copy's list leaves the source's list as it is.
            var procPatternInfos = this.ProcPatternInfos.Select(x => x.Clone()).ToList();
            target.ProcPatternInfos = new System.Collections.ObjectModel.ObservableCollection<ProcPatternInfo>(procPatternInfos);
        }
    }

    public class ProcPatternInfo : ICloneCopy<ProcPatternInfo>
    {
        public eProcPatternId ProcPatternId { get; set; }
        public string ProcId { get; set; } = "Align1";
        public string PatternName { get; set; } = "Fov1_Align1_Proc1";
        public int PatternId { get; set; } = -1;
        public bool IsFovPattern { get; set; } = true;

        public ProcPatternInfo Clone()
        {
            return (this as System.ICloneable).Clone() as ProcPatternInfo;
        }

        object System.ICloneable.Clone()
        {
            ProcPatternInfo recipe = new ProcPatternInfo();
            this.CopyTo(recipe);
            return recipe;
        }

        /// <summary>
        /// Every member is an enum, number, bool or immutable string, so plain assignment gives an
        /// independent copy.
        /// </summary>
        public void CopyTo(ProcPatternInfo target)
        {
            target.ProcPatternId = this.ProcPatternId;
            target.ProcId = this.ProcId;
            target.PatternName = this.PatternName;
            target.PatternId = this.PatternId;
            target.IsFovPattern = this.IsFovPattern;
        }
    }
    #endregion // Align

    /// <summary>
    /// Does not implement ICloneCopy, and Clone builds the object itself instead of calling CopyTo.
    /// Clone and CopyTo therefore each list every field, and both must change when a field is
    /// added. They also carry the Best* result fields along with the search settings.
    /// </summary>
    public class AutoFocusRecipe
    {
        public double BackStep_1 { get; set; } = 1.5; // 큼(mm)
        public double MoveStep_1 { get; set; } = 0.1; // 큼(mm)
        public int MaxStepCnt_1 { get; set; } = 30; // 1차 Auto Focus 시 Max Step 수
        public double BackStep_2 { get; set; } = 0.1; // 작음(mm)
        public double MoveStep_2 { get; set; } = 0.01; // 작음(mm)
        public int MaxStepCnt_2 { get; set; } = 20; // 2차 Auto Focus 시 Max Step 수
        public eAxis Axis { get; set; } = eAxis.Z;
        public eDirection Direction { get; set; } = eDirection.Plus;
        /// <summary>
        /// The default sharpness region is a 200 by 300 area centered at (1000, 1000).
        /// </summary>
        public ROI SharpnessRoi { get; set; } = new ROI() { CenterX = 1000, CenterY = 1000, Width = 200, Height = 300 };

        public int BestStep { get; set; } // 초점이 가장 잘 맞은 Step
        public int BestSharpness { get; set; } // 최고 Sharpness
        public double BestPos { get; set; } // 초점이 가장 잘 맞은 모터 위치 (절대좌표)

        public AutoFocusRecipe Clone()
        {
            return new AutoFocusRecipe()
            {
                BestStep = this.BestStep,
                BestSharpness = this.BestSharpness,
                BestPos = this.BestPos,
                BackStep_1 = this.BackStep_1,
                MoveStep_1 = this.MoveStep_1,
                MaxStepCnt_1 = this.MaxStepCnt_1,
                BackStep_2 = this.BackStep_2,
                MoveStep_2 = this.MoveStep_2,
                MaxStepCnt_2 = this.MaxStepCnt_2,
                Axis = this.Axis,
                Direction = this.Direction,
                SharpnessRoi = this.SharpnessRoi.Clone() as ROI,
            };
        }

        public void CopyTo(AutoFocusRecipe target)
        {
            target.BestStep = this.BestStep;
            target.BestSharpness = this.BestSharpness;
            target.BestPos = this.BestPos;
            target.BackStep_1 = this.BackStep_1;
            target.MoveStep_1 = this.MoveStep_1;
            target.MaxStepCnt_1 = this.MaxStepCnt_1;
            target.BackStep_2 = this.BackStep_2;
            target.MoveStep_2 = this.MoveStep_2;
            target.MaxStepCnt_2 = this.MaxStepCnt_2;
            target.Axis = this.Axis;
            target.Direction = this.Direction;
            // SharpnessRoi must be non-null; the target receives its Clone result.
            target.SharpnessRoi = this.SharpnessRoi.Clone() as ROI;
        }
    }

    /// <summary>
    /// As with AutoFocusRecipe, Clone and CopyTo list the fields separately and must be kept in
    /// step.
    /// </summary>
    public class CalSetupRecipe
    {
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// These PropertyTools attributes drive the property-grid editor: the step values show as
        /// combo boxes, and DistanceUnit passes through CoordUnitValueConverter for display.
        /// </summary>
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eMoveStep DistanceStep { get; set; } = eMoveStep.Step_5;
        [Converter(typeof(CoordUnitValueConverter))]
        public double DistanceUnit { get; set; } = 0.5;
        [SelectorStyle(SelectorStyle.ComboBox)]
        public eMoveStep RotationStep { get; set; } = eMoveStep.Step_5;
        public double RotationUnit { get; set; } = 0.1;

        [SelectorStyle(SelectorStyle.ComboBox)]
        public eMoveAxis MoveAxis { get; set; } = eMoveAxis.XY;

        public CalSetupRecipe Clone()
        {            
            return new CalSetupRecipe()
            {
                Enabled = this.Enabled,
                DistanceStep = this.DistanceStep,
                DistanceUnit = this.DistanceUnit,
                RotationStep = this.RotationStep,
                RotationUnit = this.RotationUnit,
                MoveAxis = this.MoveAxis
            };
        }

        public void CopyTo(CalSetupRecipe target)
        {
            target.Enabled = this.Enabled;
            target.DistanceStep = this.DistanceStep;
            target.DistanceUnit = this.DistanceUnit;
            target.RotationStep = this.RotationStep;
            target.RotationUnit = this.RotationUnit;
            target.MoveAxis = this.MoveAxis;
        }        

        /// <summary>
        /// MoveAxis is read as a set of bits: bit 2 is X, bit 1 is Y and bit 0 is T. For an
        /// underlying value of 5 (binary 101), isX and isT return true and isY returns false.
        /// </summary>
        public bool isX()
        {
            // Shifting right by two and taking the remainder mod 2 isolates bit 2.
            return (((int)MoveAxis >> 2) % 2) == 1;
        }

        public bool isY()
        {
            return (((int)MoveAxis >> 1) % 2) == 1;
        }

        public bool isT()
        {
            return ((int)MoveAxis % 2) == 1;
        }
    }

    public class SubSysSetupRecipe : ICloneCopy<SubSysSetupRecipe>
    {       
        public CalSetupRecipe CalSetupRecipe { get; set; } = new CalSetupRecipe();
        /// <summary>
        /// Has no initializer, so a new SubSysSetupRecipe starts with CenterTuningRecipe set to
        /// null.
        /// </summary>
        public CenterTuningRecipe CenterTuningRecipe { get; set; }

        public SubSysSetupRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as SubSysSetupRecipe;
        }

        object System.ICloneable.Clone()
        {
            SubSysSetupRecipe recipe = new SubSysSetupRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(SubSysSetupRecipe target)
        {
            // CalSetupRecipe has no null check, so it must be non-null here.
            target.CalSetupRecipe = this.CalSetupRecipe.Clone();
            // CenterTuningRecipe may be null; the target then gets null too.
            target.CenterTuningRecipe = this.CenterTuningRecipe?.Clone();
        }
    }

    #region FovSetupRecipe
    public class FovSetupRecipe : ICloneCopy<FovSetupRecipe>
    {
        /// <summary>
        /// Both members start as null, so a fresh FovSetupRecipe holds neither part until one is
        /// assigned.
        /// </summary>
        public AutoFocusRecipe AutoFocusRecipe { get; set; }
        public VisionRepeatRecipe VisionRepeatRecipe { get; set; }

        public FovSetupRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as FovSetupRecipe;
        }

        object System.ICloneable.Clone()
        {
            FovSetupRecipe recipe = new FovSetupRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(FovSetupRecipe target)
        {
            // Null parts stay null in the target, and present parts are cloned.
            target.AutoFocusRecipe = this.AutoFocusRecipe?.Clone();
            target.VisionRepeatRecipe = this.VisionRepeatRecipe?.Clone();
        }
    }

    public class CenterTuningRecipe : ICloneCopy<CenterTuningRecipe>
    {
        public Position Spec { get; set; } = new Position();
        public int MaxCnt { get; set; } = 20;

        public CenterTuningRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as CenterTuningRecipe;
        }

        object System.ICloneable.Clone()
        {
            CenterTuningRecipe recipe = new CenterTuningRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(CenterTuningRecipe target)
        {
            target.MaxCnt = this.MaxCnt;
            // Spec is rebuilt field by field instead of cloned, so the copy gets its own Position
            // carrying only X, Y, Z and T.
            target.Spec = new Position()
            {
                X = this.Spec.X, Y = this.Spec.Y, Z = this.Spec.Z, T = this.Spec.T
            };
        }
    }

    public class VisionRepeatRecipe
    {
        public int RepeatCount { get; set; } = 20;
        public int PatternId { get; set; }
        public bool IsFovPattern { get; set; } = true;

        /// <summary>
        /// Holds only value members, so this Clone and CopyTo copy every field completely.
        /// </summary>
        public VisionRepeatRecipe Clone()
        {
            return new VisionRepeatRecipe()
            {
                RepeatCount = this.RepeatCount,
                PatternId = this.PatternId,
                IsFovPattern = this.IsFovPattern
            };
        }

        public void CopyTo(VisionRepeatRecipe target)
        {
            target.RepeatCount = this.RepeatCount;
            target.PatternId = this.PatternId;
            target.IsFovPattern = this.IsFovPattern;
        }
    }
    #endregion // FovSetupRecipe
}
