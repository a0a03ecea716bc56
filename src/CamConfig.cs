/*
 * Camera configuration as a tree of small settings objects: connection, trigger, child-image grid,
 * flip and rotation, and axis direction. CamConfig owns one of each, and CopyTo rebuilds every one
 * on the target, either with its own Clone or field by field, so two configs never share a nested
 * object. ICloneable.Clone builds a fresh CamConfig and fills it through CopyTo. The typed Clone
 * routes through that same path. The trigger helpers at the end read the three TriggerMode flags
 * in combination.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Policy;
using Aurora.Api;
using Aurora.Api.DataType;
using PropertyTools.DataAnnotations;

namespace VisionCommon
{
    /// <summary>
    /// CamConfig.CopyTo copies these properties one by one, so a property added here must also be
    /// added there or clones lose it.
    /// </summary>
    public class CamConnConfig
    {
        /// <summary>
        /// Board Type (MIL, ...)
        /// </summary>
        [SelectorStyle(SelectorStyle.DropDown)]
        public eBoardType BoardType { get; set; } = eBoardType.MIL_GIGE;

        [SelectorStyle(SelectorStyle.DropDown)]
        public eBoardSlotPos BoardSlotPos { get; set; }

        [SelectorStyle(SelectorStyle.DropDown)]
        public eBoardPortPos BoardPortPos { get; set; }

        /// <summary>
        /// PropertyTools edits this property as a file path in its property grid.
        /// </summary>
        [InputFilePath]
        public string ConnFilePath { get; set; } = "";

        public string IpAddress { get; set; } = "";
    }

    /// <summary>
    /// One cell of the child-image grid: its row, column and ordering index, its image rectangle,
    /// and two motion points.
    /// </summary>
    public class ChildBufRowCol : ICloneable
    {
        public bool Enabled { get; set; } = true;
        public int RowIdx { get; set; }
        public int ColIdx { get; set; }
        public int PosIdx { get; set; }
        public Rectangle Rect { get; set; }
        public MotionPoint MotorPos { get; set; } = new MotionPoint();
        public MotionPoint MotorPosOffset { get; set; } = new MotionPoint();
        /// <summary>
        /// Rectangle is a value type, so the rebuilt Rect and plain assignment give the same copy.
        /// The two MotionPoints are cloned so that editing the copy's motor positions leaves this
        /// cell untouched.
        /// </summary>
        public object Clone()
        {
            return new ChildBufRowCol() 
            { 
                Enabled = Enabled, 
                RowIdx = RowIdx, 
                ColIdx = ColIdx, 
                PosIdx = PosIdx,
                Rect = new Rectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height),
                MotorPos = (MotorPos.Clone() as MotionPoint),
                MotorPosOffset = (MotorPosOffset.Clone() as MotionPoint),
            };
        }
    }
    
    /// <summary>
    /// RowCnt and ColCnt start at 1, and nothing here keeps the number of ChildBufRowCols equal to
    /// RowCnt × ColCnt.
    /// </summary>
    public class ChildImage : ICloneable
    {
        public bool Enabled { get; set; }
        public int RowCnt { get; set; } = 1;
        public int ColCnt { get; set; } = 1;
        public List<ChildBufRowCol> ChildBufRowCols { get; set; } = new List<ChildBufRowCol>();
        public object Clone()
        {
            // ConvertAll clones each cell in list order, so the copy's cells are independent
            // objects in the same order.
            return new ChildImage()
            {
                Enabled = Enabled,
                RowCnt = RowCnt,
                ColCnt = ColCnt,
                ChildBufRowCols = ChildBufRowCols.ConvertAll<ChildBufRowCol>(o => o.Clone() as ChildBufRowCol),
            };

        }
        /// <summary>
        /// Disabled cells are dropped and the rest are sorted by PosIdx ascending. OrderBy is
        /// stable, so equal PosIdx keep list order. For example, PosIdx 2, 0 (disabled) and 1 give
        /// the cells with PosIdx 1 then 2.
        /// </summary>
        public List<ChildBufRowCol> GetSortedChildBufRowCols()
        {
            return ChildBufRowCols
                .Where(o => o.Enabled)
                .OrderBy(o => o.PosIdx).ToList();
        }
    }

    public class FlipAndRotation : ICloneable
    {
        public eImageFlip ImageFlip { get; set; }
        public eImageRotation ImageRotation { get; set; }
        public double ImageRotationOffset { get; set; }
        public object Clone()
        {
            return new FlipAndRotation()
            {
                ImageFlip = ImageFlip,
                ImageRotation = ImageRotation,
                ImageRotationOffset = ImageRotationOffset,
            };
        }
    }

    /// <summary>
    /// Holds the values ToCoordSystem turns into a CoordSystem. The defaults are no Y flip and a
    /// Plus direction for T.
    /// </summary>
    public class SetupDirection : ICloneable
    {
        public int RotationX { get; set; }
        public eFlipY FlipY { get; set; } = eFlipY.False;
        public eDirection DirectionT { get; set; } = eDirection.Plus;
        public object Clone()
        {
            return new SetupDirection()
            {
                RotationX = RotationX,
                FlipY = FlipY,
                DirectionT = DirectionT,
            };
        }

        /// <summary>
        /// RotationX is read as whole degrees, so 90 becomes a 90° angle. The last direction passed
        /// is always eDirection.Plus, whatever this object holds.
        /// </summary>
        public CoordSystem ToCoordSystem()
        {
            return new CoordSystem(Angle.CreateWithDegree(RotationX), FlipY, DirectionT, eDirection.Plus);
        }
    }

    /// <summary>
    /// The three flags are independent and may be set together. CamConfig.IsAlwaysSwTrigger and
    /// IsAlwaysHwTrigger interpret the combinations.
    /// </summary>
    public class TriggerMode : ICloneable
    {
        public bool IsSoftware { get; set; } = true;
        public bool IsExternal { get; set; }
        public bool IsFlying { get; set; }

        public object Clone()
        {
            return new TriggerMode()
            {
                IsSoftware = IsSoftware,
                IsExternal = IsExternal,
                IsFlying = IsFlying,
            };
        }
    }

    /// <summary>
    /// Plain hardware-trigger settings that CamConfig.CopyTo copies field by field; new properties
    /// must be added there too.
    /// </summary>
    public class HwTrigConfig
    {
        public eTrigSubject TrigSubject { get; set; } = eTrigSubject.Internal;
        public int OutIdx { get; set; } = 5632;
        public int OutPort { get; set; } = 22;
        public int OutBit { get; set; }
        public int OffDelay_Ms { get; set; } = 10;
        public int ProcBufSize { get; set; } = 10;
    }

    public class CamConfig : IDeviceConfig, ICloneCopy<CamConfig>, ICloneable
    {
        public string Name { get; set; } = string.Empty;
        [SelectorStyle(SelectorStyle.DropDown)]
        public eCamModel CamModel { get; set; }
        /// <summary>
        /// This has no initializer, so it is null on a new CamConfig and therefore also null on any
        /// clone.
        /// </summary>
        public IConnConfig ConnConfig { get; set; }
        public CamConnConfig CamConnConfig { get; set; } = new CamConnConfig();
        public eTrigSrc TrigSrc { get; set; }
        public TriggerMode TriggerMode { get; set; } = new TriggerMode();
        public HwTrigConfig HwTrigConfig { get; set; } = new HwTrigConfig();
        public ImageSize ImageSize { get; set; }
        public double ImageSizeRatioX { get; set; } = 1.0;
        public double ImageSizeRatioY { get; set; } = 1.0;
        public ChildImage ChildImage { get; set; } = new ChildImage();
        public FlipAndRotation FlipAndRotation { get; set; } = new FlipAndRotation();
        public double ExposureTime_Ms { get; set; } = 30;
        public int LiveDelay_Ms { get; set; } = 50;
        public int GrabRetry { get; set; } = 3;
        public int GrabTimeout_Ms { get; set; } = 300;
        public SetupDirection SetupDirection { get; set; } = new SetupDirection();

        /// <summary>
        /// A new instance carries every initializer and constructor default, returned through the
        /// IDeviceConfig interface.
        /// </summary>
        public static IDeviceConfig GetDefaultConfig()
        {
            return new CamConfig();
        }

        /// <summary>
        /// ImageSize is the only nested object without an initializer, so it is created here: 2448
        /// × 2048, one channel, 8 bits.
        /// </summary>
        public CamConfig()
        {
            ImageSize = new ImageSize() { Width = 2448, Height = 2048, Channel = 1, BitDepth = 8 };
        }

        /// <summary>
        /// Delegates to the explicit ICloneable.Clone, so both entry points yield the same deep
        /// copy.
        /// </summary>
        public CamConfig Clone()
        {
            return (this as ICloneable).Clone() as CamConfig;
        }

        object ICloneable.Clone()
        {
            // Starting from a new instance means any property CopyTo skips keeps its constructor
            // default on the clone.
            CamConfig target = new CamConfig();
            CopyTo(target);
            return target;
        }

        /// <summary>
        /// Replaces every nested object on target instead of sharing it, so later edits to either
        /// config do not leak into the other. ConnConfig is not copied.
        /// </summary>
        public void CopyTo(CamConfig target)
        {
            // Every nested object of this instance is dereferenced below, so none may be null. A
            // null one throws partway and leaves target only partly overwritten.
            target.Name = Name;
            target.CamModel = CamModel;
            target.CamConnConfig = new CamConnConfig()
            {
                BoardType = CamConnConfig.BoardType,
                BoardSlotPos = CamConnConfig.BoardSlotPos,
                BoardPortPos = CamConnConfig.BoardPortPos,
                ConnFilePath = CamConnConfig.ConnFilePath,
                IpAddress = CamConnConfig.IpAddress,
            };
            target.TrigSrc = TrigSrc;
            target.TriggerMode = (this.TriggerMode.Clone() as TriggerMode);
            target.HwTrigConfig = new HwTrigConfig()
            {
                TrigSubject = HwTrigConfig.TrigSubject,
                OutIdx = HwTrigConfig.OutIdx,
                OutPort = HwTrigConfig.OutPort,
                OutBit = HwTrigConfig.OutBit,
                OffDelay_Ms = HwTrigConfig.OffDelay_Ms,
                ProcBufSize = HwTrigConfig.ProcBufSize,
            };
            target.ImageSize = new ImageSize() { Width = ImageSize.Width, Height = ImageSize.Height, Channel = ImageSize.Channel, BitDepth = ImageSize.BitDepth };
            target.ImageSizeRatioX = ImageSizeRatioX;
            target.ImageSizeRatioY = ImageSizeRatioY;
            target.ChildImage = (this.ChildImage.Clone() as ChildImage);
            target.FlipAndRotation = (this.FlipAndRotation.Clone() as FlipAndRotation);
            target.ExposureTime_Ms = ExposureTime_Ms;
            target.LiveDelay_Ms = LiveDelay_Ms;
            target.GrabRetry = GrabRetry;
            target.GrabTimeout_Ms = GrabTimeout_Ms;
            target.SetupDirection = (this.SetupDirection.Clone() as SetupDirection);
        }

        /// <summary>
        /// True only for software on with external and flying both off. For example, software plus
        /// external gives false.
        /// </summary>
        public bool IsAlwaysSwTrigger()
        {
            return TriggerMode.IsSoftware && !TriggerMode.IsExternal && !TriggerMode.IsFlying;
        }

        /// <summary>
        /// True whenever software is off, whatever the other two flags are. Software on with
        /// external on makes both helpers false.
        /// </summary>
        public bool IsAlwaysHwTrigger()
        {
            return !TriggerMode.IsSoftware;
        }
    }
}
