/*
 * Defines the shared enumerations of the vision code: cameras, lights, FOVs, alignment, patterns,
 * triggers, monitors, sub-systems and alarm codes. The enums hold no state and call nothing. Many
 * pair a None of -1 with members counted from 0, so a member doubles as an array index. Others
 * carry numeric meaning when cast to int: a sign, a count, a row-and-column code or a bit mask.
 */
namespace VisionCommon
{
    #region eAlignAlgorithm
    public enum eAlignAlgorithm
    {
        /// <summary>
        /// None is 0, so a field or array element left at its default reads as None.
        /// </summary>
        None = 0,
        Pattern,
        Fixture,
    }
    #endregion

    #region eAlignAxis
    public enum eAlignAxis
    {
        XYT = 0,
        XY,
        T,
    }
    #endregion

    #region eAlignId
    /// <summary>
    /// Counts from 0 so a value is the index of its align recipe; None is outside that range.
    /// </summary>
    public enum eAlignId
    {
        /// <summary>
        /// default(eAlignId) is 0, which is Align1, not None, so an unset field or new array
        /// element looks like a real align id until assigned.
        /// </summary>
        None = -1,
        Align1 = 0,
        Align2,
        Align3,
        Align4,
        Align5,
    }
    #endregion

    #region eAlignMode
    public enum eAlignMode
    {
        Auto = 0,
        Manual,
    }
    #endregion

    #region eAttachInspFovType
    public enum eAttachInspFovType
    {
        None = 0,
        Single,
        Multi,
    }
    #endregion

    #region eAxis
    public enum eAxis
    {
        X = 0,
        Y,
        Z,
        T,
    }
    #endregion

    #region eBoardPortPos
    public enum eBoardPortPos
    {
        Port0 = 0,
        Port1,
        Port2,
        Port3,
    }
    #endregion

    #region eBoardSlotPos
    public enum eBoardSlotPos
    {
        Slot0 = 0,
        Slot1,
        Slot2,
        Slot3,
    }
    #endregion

    #region eBoardType
    public enum eBoardType
    {
        MIL_GIGE = 0,
        MIL_USB3,
        MIL_CXP,
    }
    #endregion

    #region eCamId
    /// <summary>
    /// Member names are the camera device ids (see CamRecipe.GetCamIdFromDevId).
    /// </summary>
    public enum eCamId
    {
        /// <summary>
        /// As with eAlignId, default(eCamId) is CAM1 rather than None, because None is -1.
        /// </summary>
        None = -1,
        CAM1 = 0,
        CAM2,
        CAM3,
        CAM4,
        CAM5,
        CAM6,
        CAM7,
        CAM8,
    }
    #endregion

    #region eCamModel
    public enum eCamModel
    {
        None = 0,
        Area,
        Line,
    }
    #endregion

    #region eColor
    public enum eColor
    {
        Red = 0,
        Green,
        Blue,
        Cyan,
        Magenta,
        Yellow,
        White,
        Black,
    }
    #endregion

    #region eCoordSysType
    /// <summary>
    /// Quarter turns of the X axis (0..3), plus 4 when Y is flipped.
    /// </summary>
    public enum eCoordSysType
    {
        /// <summary>
        /// Worked example: R90_FlipY is 5, so value % 4 gives 1 quarter turn and value &gt;= 4
        /// marks the Y flip; R180 is 2, giving 2 quarter turns and no flip.
        /// </summary>
        R0 = 0,
        R90 = 1,
        R180 = 2,
        R270 = 3,
        R0_FlipY = 4,
        R90_FlipY = 5,
        R180_FlipY = 6,
        R270_FlipY = 7,
    }
    #endregion

    #region eCoordUnit
    public enum eCoordUnit
    {
        MM = 0,
        UM = 1,
    }
    #endregion

    #region eDirection
    /// <summary>
    /// Multiplied in as a sign.
    /// </summary>
    public enum eDirection
    {
        /// <summary>
        /// There is no member with value 0, so an unassigned eDirection casts to 0 instead of a
        /// sign and must be set before use.
        /// </summary>
        Plus = 1,
        Minus = -1,
    }
    #endregion

    #region eDisplayType
    public enum eDisplayType
    {
        Main_1 = 0,
        Main_2,
        Main_3,
        Main_4,
        Main_5,
        Setup,
    }
    #endregion

    #region eFilteringType
    public enum eFilteringType
    {
        None = 0,
        Smooth,
        Sharpen,
        Median,
    }
    #endregion

    #region eFixturePoints
    public enum eFixturePoints
    {
        /// <summary>
        /// Each value equals its point count, so (int)eFixturePoints.Two gives 2; default 0 is not
        /// a named member.
        /// </summary>
        One = 1,
        Two = 2,
    }
    #endregion

    #region eFlipY
    /// <summary>
    /// Multiplied into Y as a sign.
    /// </summary>
    public enum eFlipY
    {
        /// <summary>
        /// Like eDirection, the default value 0 names no member, so this must be assigned before it
        /// is used as a factor.
        /// </summary>
        False = 1,
        True = -1,
    }
    #endregion

    #region eForegroundColor
    public enum eForegroundColor
    {
        Black = 0,
        White,
    }
    #endregion

    #region eFovCoordPos
    public enum eFovCoordPos
    {
        None = -1,
        /// <summary>
        /// The four positions take 0..3 and None sits at -1 outside them.
        /// </summary>
        LT = 0,
        RT,
        LB,
        RB,
    }
    #endregion

    #region eFovId
    /// <summary>
    /// Counts from 0 so a value is the index of its FOV recipe; None is outside that range.
    /// </summary>
    public enum eFovId
    {
        None = -1,
        Fov1 = 0,
        Fov2,
        Fov3,
        Fov4,
    }
    #endregion

    #region eFovIdPair
    public enum eFovIdPair
    {
        /// <summary>
        /// One member for each unordered pair of the four eFovId values, in ascending order, which
        /// gives 4 * 3 / 2 = 6 members numbered 0..5; for example Fov2_4 is 4.
        /// </summary>
        Fov1_2 = 0,
        Fov1_3,
        Fov1_4,
        Fov2_3,
        Fov2_4,
        Fov3_4,
    }
    #endregion

    #region eFovUiPos
    /// <summary>
    /// Row-major over 5 columns: the value is row * 5 + col.
    /// </summary>
    public enum eFovUiPos
    {
        None = -1,
        /// <summary>
        /// Worked example: RC_23 is 2 * 5 + 3 = 13, and decoding gives row 13 / 5 = 2 and col 13 %
        /// 5 = 3.
        /// </summary>
        RC_00 = 0, RC_01, RC_02, RC_03, RC_04,
        RC_10, RC_11, RC_12, RC_13, RC_14,
        RC_20, RC_21, RC_22, RC_23, RC_24,
        RC_30, RC_31, RC_32, RC_33, RC_34,
        RC_40, RC_41, RC_42, RC_43, RC_44,
    }
    #endregion

    #region eFoundStatus
    public enum eFoundStatus
    {
        NotFound = 0,
        FoundOK,
        ForceOK,
    }
    #endregion

    #region eGraphicToClear
    public enum eGraphicToClear
    {
        ALL = 0,
        Measure,
        Overlay,
    }
    #endregion

    #region eImageFlip
    public enum eImageFlip
    {
        None = 0,
        Horizontal,
        Vertical,
        Both,
    }
    #endregion

    #region eImageFormat
    public enum eImageFormat
    {
        BMP = 0,
        JPG,
        PNG,
    }
    #endregion

    #region eImageRotation
    public enum eImageRotation
    {
        None = 0,
        Rotate90,
        Rotate180,
        Rotate270,
    }
    #endregion

    #region eLightId
    public enum eLightId
    {
        None = -1,
        Light1 = 0,
        Light2,
        Light3,
        Light4,
    }
    #endregion

    #region eLightRetryMode
    public enum eLightRetryMode
    {
        Step_OneWay = 0,
        Step_Swing,
        Ratio_OneWay,
        Ratio_Swing,
    }
    #endregion

    #region eLineDirection
    public enum eLineDirection
    {
        H = 0,
        V,
    }
    #endregion

    #region eMilErrPrint
    public enum eMilErrPrint
    {
        PRINT_ENABLE = 0,
        PRINT_DISABLE = 1,
        THROW_EXCEPTION = 2,
    }
    #endregion

    #region eMonitor
    public enum eMonitor
	{
		/// <summary>
		/// The two negative members lie outside the 0-based range of the numbered monitors, so a
		/// value below 0 is never one of the numbered monitors.
		/// </summary>
		Primary_MainMonitor = -0x01,
		NotPrimary_SubMonitor = -0x02,
		FirstMonitor = 0,		// 1st
		SecondMonitor = 1,		// 2nd
		ThridMonitor = 2,		// 3rd
		ForthMonitor = 3,		// 4th
	}
	#endregion

	#region eMorphologyType
	public enum eMorphologyType
    {
		None = 0,
		Open,
		Close,
		Dilate,
		Erode,
    }
    #endregion

    #region eMoveAxis
    public enum eMoveAxis
    {
		/// <summary>
		/// Bit mask, with T = 1, Y = 2 and X = 4, and each combined member is the OR of its axes:
		/// XT = 4 | 1 = 5, XYT = 4 | 2 | 1 = 7. Test an axis with (value &amp; eMoveAxis.X) != 0.
		/// All seven non-empty combinations are named; 0 is not.
		/// </summary>
		T = 0x1,
		Y = 0x2,
		YT = 0x3,
		X = 0x4,
		XT = 0x5,
		XY = 0x6,
		XYT = 0x7,
	}
	#endregion

	#region eMoveObject
	public enum eMoveObject
    {
		StaticMove = 0,
		CamMove = 1
    }
    #endregion

    #region eMoveStep
    public enum eMoveStep
    {
		/// <summary>
		/// Each value equals its step count, so casting yields the count directly; default 0 is not
		/// a member.
		/// </summary>
		Step_3 = 3,
		Step_5 = 5,
		Step_7 = 7,
    }
    #endregion

    #region eOcrType
    public enum eOcrType
    {
		StrRead = 0,
		OcrRead,
		Tesseract,
		
    }
	#endregion

	#region ePatternType
	public enum ePatternType
	{
		/// <summary>
		/// Values are explicit and leave gaps (13..19, 22..29), so inserting a member does not
		/// shift the numbers already in use.
		/// </summary>
		None = 0,
		ImageModelFinder = 1,
		ShapeModelFinder = 2,
		PatternMatching = 3,
		LineFinder = 4,
		MultiLineFinder = 5,
		MultiOcr = 6,
		EdgeFinder = 7,
		Caliper = 8,
		Blob = 9,
		Code = 10,
		Ocr = 11,
		Brightness = 12,
		LineIntersection = 20,
		LineWidth = 21,
		MachinePattern_A = 30,
		MachinePattern_B = 31,
		MachinePattern_C = 32,

	}
	#endregion

	#region ePositionType
	public enum ePositionType
	{
		Ready = 0,
		Teaching,
		MasterGlass,
		Current,
		Static
	}
	#endregion

	#region eProcFovType
	public enum eProcFovType
	{
		C1_F1_M2C = 0,
		C1_F1_M2R,
		C1_F2_MV,
		C2_F2,
		C1_F4_MV,
		C2_F4_MV,
		C4_F4,
		C1_F1_AP2_A2,
		C1_F1_SPN_AN,
	}
	#endregion

	#region eProcPatternId
	public enum eProcPatternId
	{
		/// <summary>
		/// ProcPattern1 follows None and so gets 0, and ProcPattern12 gets 11.
		/// </summary>
		None = -1,
		ProcPattern1,
		ProcPattern2,
		ProcPattern3,
		ProcPattern4,
		ProcPattern5,
		ProcPattern6,
		ProcPattern7,
		ProcPattern8,
		ProcPattern9,
		ProcPattern10,
		ProcPattern11,
		ProcPattern12,
		/// <summary>
		/// Max is 12, the number of ProcPattern members, and fits as an array length or loop bound.
		/// </summary>
		Max = ProcPattern12 + 1,
	}
	#endregion

	#region eRecipeModelType
	public enum eRecipeModelType
	{
		AuroraRecipe = 0,
		AuroraModel,
		AuroraIngredient,

	}
	#endregion

	#region eRetryCnt
	public enum eRetryCnt
    {
		/// <summary>
		/// Each value equals its retry count, from 1 to 5; default 0 names no member.
		/// </summary>
		Cnt_1 = 1,
		Cnt_2,
		Cnt_3,
		Cnt_4,
		Cnt_5

    }
    #endregion

    #region eRoiIdx
    public enum eRoiIdx
    {
		/// <summary>
		/// Ten members with implicit values 0..9, so each value equals the number in its name.
		/// </summary>
		Roi0,
		Roi1,
		Roi2,
		Roi3,
		Roi4,
		Roi5,
		Roi6,
		Roi7,
		Roi8,
		Roi9
    }
    #endregion

    #region eSaveDataType
    public enum eSaveDataType
    {
		Align = 0,
		AttachInsp = 1,
		PatternDistance = 2,
		Pattern = 3,
		BCR = 4,
		Calibration = 5,
		VisionRepeat = 6,
		CenterTuning = 7,
		AutoFocus = 8,
	}
	#endregion

	#region eSeqMode
	public enum eSeqMode
    {
		Auto = 0,
		Manual,
		VisionImageTest
    }
    #endregion

    #region eStaticCenterType
    public enum eStaticCenterType
    {
		Center = 0,
		LL = 1,
    }
    #endregion

    #region eSubSysSetupType
    public enum eSubSysSetupType
    {
		None = 0,
		Calibration = 1,
		CenterTuning = 2,
    }
    #endregion

    #region eSubSysType	
    public enum eSubSysType
    {
		/// <summary>
		/// None is -1, so default(eSubSysType) is Align, not None.
		/// </summary>
		None = -1,
		Align = 0,
		Inspect = 1,
		Review = 2,
    }
	#endregion

	#region eSubSysId
	public enum eSubSysId
	{
		None = -1,
		SubSys1,
		SubSys2,
		SubSys3,
		SubSys4,
		SubSys5,
		SubSys6,
		SubSys7,
		SubSys8,
		SubSys9,
		SubSys10,
		SubSys11,
		SubSys12,
		SubSys13,
		SubSys14,
		SubSys15,
		SubSys16,
		SubSys17,
		SubSys18,
		SubSys19,
		SubSys20,
		/// <summary>
		/// SubSys1..SubSys20 take 0..19, so Max is 20, the member count.
		/// </summary>
		Max = SubSys20 + 1,

	}
	#endregion

	#region eTrigSrc
	public enum eTrigSrc
	{
		Software = 0,
		/// <summary>
		/// Software takes 0, Line0..Line5 take 1..6 and LinkTrigger0..LinkTrigger5 take 7..12.
		/// </summary>
		Line0,
		Line1,
		Line2,
		Line3,
		Line4,
		Line5,
		LinkTrigger0,
		LinkTrigger1,
		LinkTrigger2,
		LinkTrigger3,
		LinkTrigger4,
		LinkTrigger5,
		/// <summary>
		/// CXPin is set explicitly to 13, the value next after LinkTrigger5, so adding members
		/// above it cannot move it.
		/// </summary>
		CXPin = 13,
	}
    #endregion

    #region eTrigSubject
    public enum eTrigSubject
    {
        External = 0,
        Internal = 1,
    }
    #endregion

    #region eTrigType
    public enum eTrigType
    {
		HW = 0,
        SW = 1,
    }
    #endregion

    #region eUnitId
    public enum eUnitId
    {
		None = -1,
		/// <summary>
		/// Each Unit member has the same integer as the SubSys member of the same number (Unit1 and
		/// SubSys1 are both 0), so an int cast converts between them; Unit values stop at 9, while
		/// eSubSysId continues to 19.
		/// </summary>
		Unit1 = 0,	//SubSys1
		Unit2,		//SubSys2
		Unit3,		//SubSys3
		Unit4,		//SubSys4
		Unit5,		//SubSys5
		Unit6,		//SubSys6
		Unit7,		//SubSys7
		Unit8,		//SubSys8
		Unit9,		//SubSys9
		Unit10,		//SubSys10

		/// <summary>
		/// Max is 10, the count of Unit members.
		/// </summary>
		Max,
       
    }
    #endregion
    #region eVisionAlarmCode
    public enum eVisionAlarmCode
	{
		//LIGHT_SET_ERROR	- L조명 Setting Error
		LIGHT_SET_ERROR = 10,

		//CAMERA_CONNECTION_ERROR - 비전 원격 접속 Error
		CAMERA_CONNECTION_ERROR = 20,

		//CAMERA_GRAB_ERROR- 비전 Grab Error
		CAMERA_GRAB_ERROR = 21,
	}
    #endregion
    #region eVisionTestType : int
    /// <summary>
    /// Values 0..2 are explicit, so reordering the members does not change them.
    /// </summary>
    public enum eVisionTestType
    {
		Pattern = 0,
		Align = 1,
		Calibration = 2,
    }
    #endregion


}

namespace VisionCommon.DB
{
    #region eVisionDBKey
    public enum eVisionDBKey
	{
		/// <summary>
		/// The only member, with value 0, is also the default of the enum.
		/// </summary>
		VisionAlign = 0,

	}
    #endregion



}
