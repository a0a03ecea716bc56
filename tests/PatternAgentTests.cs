/*
 * Drives the shared pattern agent logic through ColorAgent, whose finders match single pixel
 * colours in small bitmaps. Each test starts from PatternEnv.Create and a new agent on Fov2. The
 * tests cover saving and loading through the pattern folders, copy, move and remove on disk, and
 * index queries. They also cover the dirty flag, find order over main and sub patterns, blocks
 * built from member results, thumbnails, and line centres written from forced results. Tests that
 * change static settings restore them in finally blocks.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace VisionCommon.Tests
{
    public class PatternAgentTests
    {
        /// <summary>
        /// ARGB integers, compared directly with Bitmap.GetPixel(...).ToArgb() and with the colour
        /// a finder is trained on.
        /// </summary>
        static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb(), Green = Color.Green.ToArgb();

        /// <summary>
        /// Names each pattern "P{id}.{subId}" so results can be checked by name, and defaults to
        /// Fov2 with FOV name "F2".
        /// </summary>
        static PatternInfo Info(int id, int subId = 0, ePatternType type = ePatternType.PatternMatching, FovInfo fov = null) =>
            new PatternInfo { PatternName = $"P{id}.{subId}", PatternType = type, PatternIndex = new PatternIndex(fov ?? PatternEnv.Fov2, "F2", id, subId) };

        /// <summary>Creates, trains and saves a colour pattern; the ROI is centred on (x, y).</summary>
        static PatternInfo Add(ColorAgent agent, int id, int subId, int argb, int x = 10, int y = 10, int w = 20, int h = 20)
        {
            // Create must succeed before Train and SetFindROI apply. Save then writes the finder's
            // Pattern.txt.
            var info = Info(id, subId);
            Assert.Equal(0, agent.Create(info));
            agent.Train(info, new ColorTrain { Argb = argb });
            agent.SetFindROI(info, new ROI(x, y, w, h));
            Assert.Equal(0, agent.Save(info));
            return info;
        }

        /// <summary>
        /// PatternEnv.Create runs first so the agent is built on a fresh environment.
        /// </summary>
        static ColorAgent NewAgent() { PatternEnv.Create(); return new ColorAgent(PatternEnv.Fov2); }

        /// <summary>
        /// Reads the first hit; First() throws on an empty list, so use it only on found results.
        /// </summary>
        static (double, double) FirstPosition(PatternResult r) => (r.Results.First().ImagePosition.X, r.Results.First().ImagePosition.Y);

        static string SubDir(int id, int subId) => PatternConstants.GetSubPatternDirPath(Info(id, subId));

        [Fact]
        public void SavedPatternLoadsBackAndReloads()
        {
            var agent = NewAgent();
            var info = Add(agent, 3, 0, Red, 12, 8);
            // Creating pattern 3 sub 0 a second time, and saving pattern 4 that was never created,
            // give the two non-zero codes asserted here.
            Assert.Equal(-1000000, agent.Create(Info(3)));
            Assert.Equal(-14000, agent.Save(Info(4)));
            Assert.True(File.Exists(Path.Combine(SubDir(3, 0), PatternConstants.FILE_NAME_PATTERN_INFO)));

            // A second agent on the same FOV loads from disk; the ColorFinder constructor reads
            // Pattern.txt back into colour and ROI.
            var loaded = new ColorAgent(PatternEnv.Fov2);
            Assert.Equal(0, loaded.LoadPatterns());
            // The three-argument PatternIndex names pattern 3 without a sub id, and the test
            // expects it to reach sub 0.
            var back = loaded.GetPatternInfo(new PatternIndex(PatternEnv.Fov2, "F2", 3));
            Assert.Equal(("P3.0", ePatternType.PatternMatching), (back.PatternName, back.PatternType));
            Assert.Equal(Red, ((ColorTrain)loaded.GetTrainParam(back)).Argb);

            // Reload drops unsaved changes and disposes the replaced finder.
            var finder = (ColorFinder)agent.GetPattern(info);
            agent.SetFindROI(info, new ROI(1, 1, 2, 2));
            Assert.Equal(0, agent.ReloadPattern(info));
            Assert.True(finder.Disposed);
            // 12 is the saved ROI centre from Add; the unsaved ROI centred at 1 is gone.
            Assert.Equal(12, agent.GetFindROI(info).CenterX);
        }

        [Fact]
        public void CopyMoveAndRemoveKeepFilesAndFoldersInStep()
        {
            var agent = NewAgent();
            Add(agent, 3, 0, Red);
            var sub = Add(agent, 3, 1, Blue);

            // Copy takes pattern 3's sub 0 folder and loads it as pattern 5. A second copy onto
            // the now existing 5 fails.
            Assert.Equal(0, agent.CopyPattern(Info(3), Info(5)));
            Assert.Equal(Red, ((ColorTrain)agent.GetTrainParam(Info(5))).Argb);
            Assert.Equal(-1000000, agent.CopyPattern(Info(3), Info(5)));

            // Move leaves neither an index nor a folder for 5, and 6 is then found by FOV and id.
            Assert.Equal(0, agent.MovePattern(Info(5), Info(6)));
            Assert.False(agent.IsPatternExist(Info(5).PatternIndex));
            Assert.False(Directory.Exists(PatternConstants.GetPatternDirPath(Info(5))));
            Assert.True(agent.IsPatternExist(PatternEnv.Fov2, 6));

            // The pattern folder goes with its last sub pattern.
            Assert.Equal(0, agent.Remove(sub.PatternIndex));
            Assert.False(Directory.Exists(SubDir(3, 1)));
            Assert.True(Directory.Exists(SubDir(3, 0)));
            // Removing 3.0, now the last sub pattern, deletes the whole pattern folder.
            Assert.Equal(0, agent.Remove(Info(3).PatternIndex));
            Assert.False(Directory.Exists(PatternConstants.GetPatternDirPath(Info(3))));
            // Removing an absent pattern by PatternIndex still returns 0, while the PatternInfo
            // overload returns −14000 for the same pattern.
            Assert.Equal(0, agent.Remove(Info(3).PatternIndex));
            Assert.Equal(-14000, agent.Remove(Info(3)));
        }

        [Fact]
        public void PatternQueriesFilterByFovPatternAndType()
        {
            var agent = NewAgent();
            // Created out of order (1.2 before 1.1), with a LineFinder as 2.0 and pattern 7 on
            // another unit, subsystem and FOV.
            foreach (var info in new[] { Info(1), Info(1, 2), Info(1, 1), Info(2, 0, ePatternType.LineFinder), Info(7, 0, ePatternType.PatternMatching, new FovInfo(eUnitId.Unit1, "", eSubSysId.SubSys1, "", eFovId.Fov1)) })
                agent.Create(info);
            string Ids(IEnumerable<PatternInfo> infos) => string.Join(" ", infos.Select(i => $"{i.GetPatternId()}.{i.GetPatternSubId()}"));

            // Main patterns leave out subs and pattern 7 of the other FOV. Subs come back sorted
            // by sub id whatever the creation order.
            Assert.Equal("1.0 2.0", Ids(agent.GetMainPatterns(PatternEnv.Fov2)));
            Assert.Equal("2.0", Ids(agent.GetMainPatterns(Info(1), ePatternType.LineFinder)));
            Assert.Equal("1.1 1.2", Ids(agent.GetSubPatterns(Info(1))));
            Assert.Equal("1.0 1.1 1.2", Ids(agent.GetMainSubPatterns(Info(1, 2))));
            // All patterns for the FOV of pattern 2 include subs but still exclude pattern 7.
            Assert.Equal("1.0 1.1 1.2 2.0", Ids(agent.GetAllPatternsForFov(Info(2))));
            Assert.True(agent.HasSubPattern(Info(1)));
            Assert.False(agent.HasSubPattern(Info(2)));
            Assert.Equal("P1.0", agent.GetMainPatternInfo(Info(1, 2)).PatternName);
            // For pattern 2 the fixture list holds only pattern 1; for pattern 1 it is empty.
            Assert.Equal(new[] { 1 }, agent.GetFixturePatternIndexListForFov(Info(2)));
            Assert.Empty(agent.GetFixturePatternIndexListForFov(Info(1)));

            // Copied first because GetPatterns returns the same dictionary that ClearPatterns
            // empties.
            var finders = agent.GetPatterns().Values.Cast<ColorFinder>().ToList();
            Assert.Equal(0, agent.ClearPatterns(agent.GetPatterns()));
            Assert.Empty(agent.GetPatterns());
            Assert.All(finders, f => Assert.True(f.Disposed));
        }

        [Fact]
        public void TrainAndTuneMarkTheFinderDirty()
        {
            var agent = NewAgent();
            var info = Add(agent, 3, 0, Red);
            var finder = (ColorFinder)agent.GetPattern(info);
            // Add ended with Save, which calls CleanDirty, so the finder starts clean.
            Assert.False(finder.IsDirty());

            // ColorFinder.SetRunParam never touches the dirty flag, so the flag checked next must
            // be set by the agent.
            Assert.Equal(0, agent.SetRunParam(info, new StepRun { Step = 2 }));
            Assert.True(finder.IsDirty());
            Assert.Equal(2, ((StepRun)agent.GetRunParam(info)).Step);
            // Saved in between so the next check shows that Train alone marks the finder dirty
            // again.
            agent.Save(info);
            Assert.Equal(0, agent.Train(info, new ColorTrain { Argb = Blue }));
            Assert.True(finder.IsDirty());
            Assert.True(agent.IsTrainPattern(info));

            var fixture = new FixtureResult { Offset = new ImagePoint(5, 0) };
            // The fixture offset (5, 0) moves the ROI centre from (10, 10) to (15, 10). Without a
            // fixture, the find ROI object itself comes back.
            Assert.Equal((15.0, 10.0), (agent.GetFixtureROI(info, fixture).CenterX, agent.GetFixtureROI(info, fixture).CenterY));
            Assert.Same(agent.GetFindROI(info), agent.GetFixtureROI(info, null));

            var unknown = Info(4);
            // For an unknown pattern, Train and the setters return the asserted non-zero codes,
            // and the getters return null instead of throwing.
            Assert.Equal(-14000, agent.Train(unknown, new ColorTrain()));
            Assert.Equal(-1000000, agent.SetFindROI(unknown, new ROI()));
            Assert.Equal(-1000000, agent.SetRunParam(unknown, new StepRun()));
            Assert.Null(agent.GetTrainParam(unknown));
            Assert.Null(agent.GetFindROI(unknown));
            Assert.Null(agent.GetRunParam(unknown));
        }

        /// <summary>
        /// A 40 × 40 bitmap; pixels not listed keep the new bitmap's colour, which matches none of
        /// the trained colours here.
        /// </summary>
        static Bitmap Image(params (int x, int y, Color c)[] pixels)
        {
            var image = new Bitmap(40, 40);
            foreach (var p in pixels)
                image.SetPixel(p.x, p.y, p.c);
            return image;
        }

        [Fact]
        public void FindTriesMainThenSubsAndFirstFoundWins()
        {
            var agent = NewAgent();
            // The main pattern looks for green, which no image here contains. Sub 1 (red) keeps
            // the default ROI centred at (10, 10); sub 2 (blue) is centred at (30, 30).
            var main = Add(agent, 3, 0, Green);
            var sub1 = Add(agent, 3, 1, Red);
            Add(agent, 3, 2, Blue, 30, 30);
            var image = Image((12, 8, Color.Red), (30, 30, Color.Blue));

            var display = new TestDisplay();
            // The main misses, sub 1 finds red at (12, 8), and the result reports sub id 1.
            var found = agent.Find(main, image, display);
            Assert.Equal((eFoundStatus.FoundOK, 1), (found.Status, found.PatternIndex.PatternSubId));
            Assert.Equal((12.0, 8.0), FirstPosition(found));

            sub1.IsActivated = false;
            Assert.Equal(2, agent.Find(main, image, display).PatternIndex.PatternSubId);
            // With nothing to find, the NotFound result carries the last sub tried, 2.
            var notFound = agent.Find(main, Image(), display);
            Assert.Equal((eFoundStatus.NotFound, 2), (notFound.Status, notFound.PatternIndex.PatternSubId));

            // FindMulti: the master's result first, then the activated subs; one miss fails the master.
            sub1.IsActivated = true;
            var multi = agent.FindMulti(main, image, display);
            Assert.Equal(new[] { 0, 1, 2 }, multi.Select(r => r.PatternIndex.PatternSubId));
            // Result 0 is FoundOK although the master's own green is absent, so only sub misses
            // are expected to change it; removing blue, sub 2's colour, does.
            Assert.Equal(eFoundStatus.FoundOK, multi[0].Status);
            Assert.Equal(eFoundStatus.NotFound, agent.FindMulti(main, Image((12, 8, Color.Red)), display)[0].Status);
        }

        static PatternInfo AddBlock(ColorAgent agent, int id, ePatternType type, int member1, int member2)
        {
            var block = Info(id, 0, type);
            string dir = PatternConstants.GetSubPatternDirPath(block);
            // Before saving, no block file exists and Load returns defaults, with PatternId2 at
            // −1.
            Assert.False(PatternBlockParamExt.Exists(dir));
            Assert.Equal(-1, PatternBlockParamExt.Load(dir).PatternId2);
            Assert.Equal(0, PatternBlockParamExt.Save(dir, new PatternBlockParamExt { PatternId1 = member1, PatternId2 = member2 }));
            Assert.True(PatternBlockParamExt.Exists(dir));
            // Created after the save because the BlockFinder constructor reads the member ids from
            // this folder.
            Assert.Equal(0, agent.Create(block));
            return block;
        }

        [Fact]
        public void FindPatternBlockJoinsMemberResults()
        {
            var agent = NewAgent();
            Add(agent, 1, 0, Red);
            // Member 2's ROI, centred at (30, 30) and 10 × 30, covers the blue pixel.
            Add(agent, 2, 0, Blue, 30, 30, 10, 30);
            var cross = AddBlock(agent, 5, ePatternType.LineIntersection, 1, 2);
            var width = AddBlock(agent, 6, ePatternType.LineWidth, 1, 2);
            var image = Image((12, 8, Color.Red), (30, 30, Color.Blue));

            var display = new TestDisplay();
            var ret = agent.Find(cross, image, display);
            Assert.Equal((eFoundStatus.FoundOK, ePatternType.LineIntersection, 5), (ret.Status, ret.PatternType, ret.PatternIndex.PatternId));
            // x comes from member 1 at (12, 8) and y from member 2 at (30, 30), giving (12, 30).
            Assert.Equal((12.0, 30.0), FirstPosition(ret));
            var members = (List<PatternResult>)ret.MoreInfo;
            // The block's tact time is expected to equal the sum of its members' times.
            Assert.Equal(members.Sum(r => r.TactTimeInMilliSec), ret.TactTimeInMilliSec, 9);
            // Line width is |30 − 12| = 18, the X distance of the two members, returned as
            // MoreInfo.
            Assert.Equal(18.0, agent.Find(width, image, display).MoreInfo);
            // A member id that was never created, and a block whose finder failed to load.
            Assert.Equal(eFoundStatus.NotFound, agent.Find(AddBlock(agent, 7, ePatternType.LineIntersection, 1, 9), image, display).Status);
            // Sets the width block's finder to null; Find is expected to return NotFound instead
            // of throwing.
            agent.GetPatterns()[width] = null;
            Assert.Equal(eFoundStatus.NotFound, agent.Find(width, image, display).Status);

            cross.IsActivated = false;
            ret = agent.Find(cross, image, display);
            Assert.Equal((eFoundStatus.NotFound, 5), (ret.Status, ret.PatternIndex.PatternId));
            // A deactivated block reports NotFound and leaves MoreInfo null, unlike
            // BlockFinder.Find, which always stores the member list.
            Assert.Null(ret.MoreInfo);
        }

        [Fact]
        public void ThumbnailsComeFromFinderBlockOrDefault()
        {
            var agent = NewAgent();
            var info = Add(agent, 1, 0, Red);
            Add(agent, 2, 0, Blue, 30, 30, 10, 30);
            var block = AddBlock(agent, 5, ePatternType.LineIntersection, 1, 2);

            // A finder's thumbnail carries its trained colour at (0, 0).
            Assert.Equal(Red, agent.GetThumbnail(info).GetPixel(0, 0).ToArgb());
            // Block thumbnail of members 1 and 2: widths 20 + 10 = 30, and height is the larger,
            // max(20, 30) = 30.
            Assert.Equal(new Size(30, 30), agent.GetThumbnail(block).Size);

            // For a pattern with no finder, the agent supplies a 50 × 50 light gray image.
            var byDefault = agent.GetThumbnail(Info(9));
            Assert.Equal(new Size(50, 50), byDefault.Size);
            Assert.Equal(Color.LightGray.ToArgb(), byDefault.GetPixel(0, 0).ToArgb());
            // MAIN_THEME is static, so finally puts White back for other tests. Under Dark, the
            // block thumbnail of a plain pattern is black.
            Aurora.View.MainDef.MAIN_THEME = Aurora.View.eMainTheme.Dark;
            try { Assert.Equal(Color.Black.ToArgb(), agent.GetPatternBlockThumbnail(info).GetPixel(0, 0).ToArgb()); }
            finally { Aurora.View.MainDef.MAIN_THEME = Aurora.View.eMainTheme.White; }
        }

        [Fact]
        public void ForceOkResultSetsLineCentersInCalibratedSpace()
        {
            PatternEnv.Create();
            var fov = PatternEnv.Fov2;
            var agent = new ColorAgent(fov);
            // Both the calibration manager and the camera agent are static registrations, and the
            // finally block resets them.
            CalAdapter.Instance.CalManager = new CentreCalManager();
            CameraAgentManager.SetCameraAgent(fov, new ImageCamAgent(fov, new Bitmap(200, 100)));
            var display = new TestDisplay { FovInfo = fov };
            PatternResult Result(ePatternType type, eFoundStatus status, double x, double y, double degree) => new PatternResult
            {
                PatternType = type, Status = status,
                Results = new List<BaseResult> { new BaseResult(new ImagePoint(x, y), Angle.CreateWithDegree(degree)) },
            };
            (double, double) Center(eLineDirection direction) => (LineFittingManager.GetLineCenterPoint(fov, direction).X, LineFittingManager.GetLineCenterPoint(fov, direction).Y);
            try
            {
                // A forced LineIntersection sets both directions. With the 200 × 100 camera image,
                // (150, 25) maps to ((150 − 100)·0.01, (50 − 25)·0.01) = (0.5, 0.25).
                agent.SetLineCenterPoint(Result(ePatternType.LineIntersection, eFoundStatus.ForceOK, 150, 25, 0), Info(5), display);
                Assert.Equal((0.5, 0.25), Center(eLineDirection.H));
                Assert.Equal((0.5, 0.25), Center(eLineDirection.V));

                // Another type sets only the direction of its angle; a found result sets nothing.
                agent.SetLineCenterPoint(Result(ePatternType.LineFinder, eFoundStatus.ForceOK, 100, 50, 90), Info(2), display);
                agent.SetLineCenterPoint(Result(ePatternType.LineFinder, eFoundStatus.FoundOK, 0, 0, 0), Info(2), display);
                // Had the FoundOK result counted, V would be (−1, 0.5). It stays (0, 0) from the
                // forced 90° result at (100, 50), and H keeps the intersection's value.
                Assert.Equal((0.0, 0.0), Center(eLineDirection.V));
                Assert.Equal((0.5, 0.25), Center(eLineDirection.H));
            }
            finally
            {
                CalAdapter.Instance.CalManager = null;
                CameraAgentManager.Clear();
            }
        }
    }
}
