/*
 * Implements the caller side for the tests. ColorFinder scans a Bitmap row by row for one trained
 * ARGB value inside its find ROI. BlockFinder builds one result from two member results.
 * ColorAgent plugs both into PatternAgentBase, choosing the finder by pattern type and mapping
 * pattern folders to indexes. Each finder persists to Pattern.txt in its sub pattern folder,
 * written by Save and read by the constructor.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Aurora.Api.DataType;
using Newtonsoft.Json;

namespace VisionCommon.Tests
{
    // The caller's part: a finder that looks for its trained colour in its find ROI of a Bitmap, a
    // block joining member results, the agent, a camera agent and a calibration.
    public class ColorTrain : ITrainParam { public int Argb; }

    /// <summary>
    /// Step is the scan's pixel stride in both x and y; with 2, only even offsets from the ROI
    /// start are checked.
    /// </summary>
    public class StepRun : IRunParam { public int Step = 1; }

    public class ColorFinder : PatternBase, IPatternFinder, IPatternTrain
    {
        /// <summary>
        /// Set once at construction; gives the folder (Dir) and the index and type of every result.
        /// </summary>
        protected readonly PatternInfo _info;
        public ROI Roi = new ROI(10, 10, 20, 20);
        public ColorTrain Trained;
        public StepRun RunParam = new StepRun();
        public bool Disposed;

        public ColorFinder(PatternInfo info)
        {
            _info = info;
            // Pattern.txt holds five integers in Save's order: colour, centre x, centre y, width,
            // height. Without the file, Trained stays null and Roi keeps its default.
            if (File.Exists(FilePath))
            {
                var v = File.ReadAllText(FilePath).Split(' ').Select(int.Parse).ToArray();
                Trained = new ColorTrain { Argb = v[0] };
                Roi = new ROI(v[1], v[2], v[3], v[4]);
            }
        }

        protected string Dir => PatternConstants.GetSubPatternDirPath(_info);
        string FilePath => Path.Combine(Dir, "Pattern.txt");

        public PatternResult Find(Bitmap image, ROI roi)
        {
            var watch = Stopwatch.StartNew();
            var ret = GetNotFoundPatternResult();
            // Rows run top to bottom, each left to right, clipped to the image, and the first
            // matching pixel wins. break ends the row, and the Status check in the outer condition
            // ends the scan.
            for (int y = System.Math.Max(roi.Top, 0); y < System.Math.Min(roi.Bottom, image.Height) && ret.Status != eFoundStatus.FoundOK; y += RunParam.Step)
                for (int x = System.Math.Max(roi.Left, 0); x < System.Math.Min(roi.Right, image.Width); x += RunParam.Step)
                    if (image.GetPixel(x, y).ToArgb() == Trained.Argb)
                    {
                        ret.Status = eFoundStatus.FoundOK;
                        // The angle is a default Angle; only the position is found.
                        ret.Results = new List<BaseResult> { new BaseResult(new ImagePoint(x, y), new Angle()) };
                        break;
                    }
            // Elapsed time is set on found and not-found results alike; block results sum these.
            ret.TactTimeInMilliSec = watch.Elapsed.TotalMilliseconds;
            return ret;
        }

        public ROI GetFindROI() => Roi;
        public int SetFindROI(ROI findRoi) { Roi = findRoi; return 0; }
        public IRunParam GetRunParam() => RunParam;
        public int SetRunParam(IRunParam runParam) { RunParam = (StepRun)runParam; return 0; }
        /// <summary>
        /// A fresh NotFound result with an empty Results list and a cloned index of this pattern.
        /// </summary>
        public PatternResult GetNotFoundPatternResult() => new PatternResult { PatternIndex = _info.PatternIndex.Clone() as PatternIndex, PatternType = _info.PatternType, Results = new List<BaseResult>() };
        public virtual int Save()
        {
            Directory.CreateDirectory(Dir);
            // Trained may be null here, and 0 is then written in its place.
            File.WriteAllText(FilePath, $"{Trained?.Argb ?? 0} {Roi.CenterX} {Roi.CenterY} {Roi.Width} {Roi.Height}");
            // Marks the finder clean; tests check IsDirty right after Save.
            CleanDirty();
            return 0;
        }
        /// <summary>
        /// Deletes the whole sub pattern folder, not only Pattern.txt.
        /// </summary>
        public int Remove() { if (Directory.Exists(Dir)) Directory.Delete(Dir, true); return 0; }
        /// <summary>
        /// Sized like the find ROI, with the trained colour as the single marked pixel at (0, 0).
        /// </summary>
        public virtual Bitmap GetThumbnail() { var b = new Bitmap(Roi.Width, Roi.Height); b.SetPixel(0, 0, Color.FromArgb(Trained.Argb)); return b; }
        public int Train(ITrainParam trainParam) { Trained = (ColorTrain)trainParam; return 0; }
        public ITrainParam GetTrainParam() => Trained;
        /// <summary>
        /// Only records the call, so tests can see which finders the agent disposed.
        /// </summary>
        public void Dispose() => Disposed = true;
    }

    /// <summary>
    /// Line intersection: the vertical line through member 1 meets the horizontal line through
    /// member 2. Line width: the X distance of the two members, in MoreInfo.
    /// </summary>
    public class BlockFinder : ColorFinder, IPatternBlock
    {
        /// <summary>
        /// Member pattern ids; the base constructor runs first, so Dir is usable when Load reads
        /// from it.
        /// </summary>
        public PatternBlockParamExt Param;

        public BlockFinder(PatternInfo info) : base(info) { Param = PatternBlockParamExt.Load(Dir); }

        public IEnumerable<int> GetPatternBlockIds() => new[] { Param.PatternId1, Param.PatternId2 };

        /// <summary>
        /// Takes the first two entries of the list as member 1 and member 2.
        /// </summary>
        public PatternResult Find(List<PatternResult> patternResults)
        {
            var ret = GetNotFoundPatternResult();
            // Set before the status check so the member results stay reachable even when the block
            // is NotFound.
            ret.MoreInfo = patternResults;
            if (patternResults.Any(r => r.Status != eFoundStatus.FoundOK))
                return ret;
            // Only the first hit of each member is used.
            var p1 = patternResults[0].Results.First().ImagePosition;
            var p2 = patternResults[1].Results.First().ImagePosition;
            ret.Status = eFoundStatus.FoundOK;
            ret.Results = new List<BaseResult> { new BaseResult(new ImagePoint(p1.X, p2.Y), new Angle()) };
            if (_info.PatternType == ePatternType.LineWidth)
                ret.MoreInfo = System.Math.Abs(p2.X - p1.X);
            return ret;
        }

        /// <summary>
        /// Members side by side: widths add and height is the tallest, so 20 × 20 and 10 × 30 give
        /// 30 × 30.
        /// </summary>
        public Bitmap GetThumbnail(List<ROI> findRois) => new Bitmap(findRois.Sum(r => r.Width), findRois.Max(r => r.Height));
    }

    public class ColorAgent : PatternAgentBase
    {
        public ColorAgent(FovInfo fov) : base(fov) { }

        /// <summary>
        /// Returns the live dictionary, so callers that change it change the agent's patterns.
        /// </summary>
        public override Dictionary<PatternInfo, IPatternFinder> GetPatterns() => _patterns;
        /// <summary>
        /// Main patterns are selected by the index prefix built from unit, subsystem and FOV.
        /// </summary>
        public override List<PatternInfo> GetMainPatterns(SubSysInfo subSys, eFovId fovId) => GetMainPatterns(PatternIndex.GetPrefix(subSys.UnitId, subSys.SubSysId, fovId));
        public override List<PatternInfo> GetMainPatterns(FovInfo fov) => GetMainPatterns(fov.ToSubSysInfo(), fov.FovId);
        public override PatternInfo GetPatternInfo(FovInfo fov, int id) => GetPatternInfo(new PatternIndex(fov, fov.FovName, id));
        public override int LoadPatterns() => LoadPatterns(_patterns);
        public override IPatternFinder CreatePattern(PatternInfo info) =>
            PatternConstants.IsPatternBlock(info.PatternType) ? new BlockFinder(info) : new ColorFinder(info);

        /// <summary>
        /// The parent of the folder for pattern 0 on this FOV.
        /// </summary>
        public override string GetPatternInfoPath() =>
            Path.GetDirectoryName(PatternConstants.GetPatternDirPath(new PatternInfo { PatternIndex = new PatternIndex(_fovInfo, _fovInfo.FovName, 0) }));

        /// <summary>Reads every PatternInfo.json below the path; the folders .../pattern/sub give the index.</summary>
        public override List<PatternInfo> GetPatternInfoListFromFiles(string path) =>
            !Directory.Exists(path) ? new List<PatternInfo>() :
            Directory.GetFiles(path, PatternConstants.FILE_NAME_PATTERN_INFO, SearchOption.AllDirectories).Select(file =>
            {
                var info = JsonConvert.DeserializeObject<PatternInfo>(File.ReadAllText(file));
                string subDir = Path.GetDirectoryName(file);
                // Any index in the JSON is overwritten with this agent's FOV. The pattern id comes
                // from the grandparent folder name and the sub id from the parent folder name, and
                // int.Parse throws FormatException on a non-numeric name.
                info.PatternIndex = new PatternIndex(_fovInfo, _fovInfo.FovName, int.Parse(Path.GetFileName(Path.GetDirectoryName(subDir))), int.Parse(Path.GetFileName(subDir)));
                return info;
            }).ToList();

        public override int CopyPattern(PatternIndex from, PatternIndex to)
        {
            var src = GetPatternInfo(from);
            // Cloned so the source info keeps its index and only the copy gets the target index.
            var dst = (PatternInfo)src.Clone();
            dst.PatternIndex = to;
            // Copies the source sub folder to the target's. A non-zero code is returned as is;
            // otherwise the copy is loaded as a finder.
            int ret = CopyPatternFiles(PatternConstants.GetSubPatternDirPath(src), PatternConstants.GetSubPatternDirPath(dst));
            return ret != 0 ? ret : ReloadPattern(dst);
        }

        public override PatternResult FindPattern(PatternInfo info, object image, ICameraDisplay display, FixtureResult fixture)
        {
            var finder = (ColorFinder)GetPattern(info);
            // An inactive pattern gets the finder's NotFound result without any scan; an active
            // one searches the ROI moved by the fixture.
            var ret = info.IsActivated ? finder.Find((Bitmap)image, GetFixtureROI(info, fixture)) : finder.GetNotFoundPatternResult();
            SetPatternParams(info, ret);
            return ret;
        }

        public override PatternResult FindPattern(PatternInfo info, object image, ROI findRoi = null)
        {
            // This overload does not check IsActivated, and a given ROI replaces the stored one.
            var ret = ((ColorFinder)GetPattern(info)).Find((Bitmap)image, findRoi ?? GetFindROI(info));
            SetPatternParams(info, ret);
            return ret;
        }

        /// <summary>
        /// Passes no display and no fixture to the base overload.
        /// </summary>
        public override PatternResult FindPatternBlock(PatternInfo info, object image, ROI findRoi = null) => FindPatternBlock(info, image, null, null);
        public override void Draw(PatternInfo info, PatternResult result, ICameraDisplay display, bool isFixture = false) { }
        /// <summary>
        /// Returns the camera id itself as the system id.
        /// </summary>
        public override int GetMilSystemId(eCamId camId) => (int)camId;
        public override int GetFindNumber(PatternInfo info) => 1;
        public override object GetTool(PatternInfo info) => GetPattern(info);
        /// <summary>
        /// A pattern counts as trained once it has a train parameter; a finder created without
        /// Pattern.txt has none.
        /// </summary>
        public override bool IsTrainPattern(PatternInfo info) => GetTrainParam(info) != null;
        public override bool IsDeletable(PatternInfo info, int index) => true;
    }

    public class ImageCamAgent : CameraAgentBase
    {
        readonly Bitmap _image;
        public ImageCamAgent(FovInfo fovInfo, Bitmap image) : base(fovInfo) { _image = image; }
        /// <summary>
        /// Width and height come from the bitmap; bit depth and channel count are fixed.
        /// </summary>
        public override ImageSize GetImageSize() => new ImageSize { Width = _image.Width, Height = _image.Height, BitDepth = 8, Channel = 3 };
        /// <summary>
        /// Each grab hands out the same Bitmap object, not a copy.
        /// </summary>
        public override int GetGrabImageFromBuffer(ICameraDisplay d, ref object image) { image = _image; return 0; }
        public override int GrabSync(ICameraDisplay d, ref object image) { image = _image; return 0; }
        public override void StartLive(ICameraDisplay d) { }
        public override void StopLive() { }
        public override bool IsLiveRunning() => false;
        public override object CloneImageBuffer() => _image.Clone();
        public override double GetExposure() => 0;
        public override int SetExposure(double ms) => 0;
        public override int ResetFlipAndRotation(FlipAndRotation f) => 0;
        public override int Activate() => 0;
        public override int Deactivate() => 0;
        /// <summary>
        /// Flying capture is unsupported: start and stop return −1, and image getters return null.
        /// </summary>
        public override int StartFlying(FovInfo f, object p = null) => -1;
        public override int StopFlying(object p = null) => -1;
        public override bool IsFlyingRunning() => false;
        public override int GetCurrentFlyingIdx() => -1;
        public override object GetFlyingImage(int i) => null;
        public override object[] GetFlyingImages() => null;
        public override object GetParentImage() => _image;
        public override int VerifyChildImage(ICameraDisplay d, ref object image) => 0;
    }

    public class CentreCalManager : ICalManager
    {
        /// <summary>
        /// The calibrator is just the FOV's key.
        /// </summary>
        public object GetCalibrator(FovInfo fovInfo) => fovInfo.GetKey();
        /// <summary>
        /// Origin at the image centre, y pointing up, 0.01 per pixel. In a 200 × 100 image, (150,
        /// 25) maps to (0.5, 0.25).
        /// </summary>
        public StaticPoint TransformToCalibratedSpace(FovInfo fovInfo, ImagePoint p, ImageSize size) =>
            new StaticPoint((p.X - size.Width / 2.0) * 0.01, (size.Height / 2.0 - p.Y) * 0.01);
        /// <summary>
        /// Inverse of the mapping above: (0.5, 0.25) gives (0.5 / 0.01 + 100, 50 − 0.25 / 0.01) =
        /// (150, 25).
        /// </summary>
        public ImagePoint TransformToImagePoint(FovInfo fovInfo, StaticPoint p, ImageSize size) => new ImagePoint(p.X / 0.01 + size.Width / 2.0, size.Height / 2.0 - p.Y / 0.01);
    }
}
