/*
 * Tests SubSeqBase helpers through TestSubSeq, which exposes its protected members: creating a
 * sub-sequence builder, looking up the grab delay, logging with toasts, computing light retry
 * values and looking up patterns through a pattern agent. Further tests cover flip and rotation in
 * ImgToolBase and ExternalProcessor. Some tests replace process-wide state (the IpAdapter
 * environment, PatternAgentManager agents) and restore it in finally blocks. Console output is
 * captured with StaticState.CaptureConsole to check log and toast lines. The external process test
 * runs /bin/sh and /bin/true, so it needs a Unix shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    public class SubSeqTests
    {
        [Fact]
        public void SubSeqManagerBuildsThroughTheSubSequence()
        {
            // CreateSubSeqBuilder passes the name through to the sub-sequence's Builder, so the
            // SequenceBuilder from TestSubSeq carries "Align".
            Assert.Equal("Align", SubSeqManager.CreateSubSeqBuilder(new TestSubSeq(), "Align").Name);
            // An object that is not a sub-sequence is expected to end in NullReferenceException.
            Assert.Throws<NullReferenceException>(() => SubSeqManager.CreateSubSeqBuilder("not a sub-sequence", "Align"));
        }

        [Fact]
        public void GrabDelayComesFromTheSubsystemRecipeElseTheDefault()
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 1);
            // Only Unit1's subsystem gets a 300 ms delay. The second call below uses Unit2, which
            // this recipe does not contain.
            recipe.UnitRecipes[0].SubSysRecipes[0].ProcRecipe.GrabDelay = 300;
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            var subSeq = new TestSubSeq();

            var watch = Stopwatch.StartNew();
            subSeq.ApplyGrabDelay(VisionRecipeManager.GetSubSysInfos()[0]);
            // The lower bound of 290 leaves slack for timer resolution. The wide upper bound only
            // catches a hang.
            Assert.InRange(watch.ElapsedMilliseconds, 290, 5000);
            watch.Restart();
            subSeq.ApplyGrabDelay(new SubSysInfo(new UnitInfo(eUnitId.Unit2, "U2"), eSubSysId.SubSys1, "S"));
            // Unit2 is missing, so a fallback delay is used, and the 40–280 ms window puts it well
            // below the recipe's 300 ms.
            Assert.InRange(watch.ElapsedMilliseconds, 40, 280);
        }

        [Fact]
        public void LogAndToastGoToTheLoggerAndTheHostToasts()
        {
            var subSeq = new TestSubSeq();
            // CaptureConsole returns everything the logger and the toast handlers wrote, so both
            // kinds of output can be checked in one string.
            string log = StaticState.CaptureConsole(() =>
            {
                subSeq.PrintLogAndShowToast(new Logger("Seq"), "grab done");
                subSeq.PrintErrorLogAndShowErrorToast(new Logger("Seq"), "grab failed");
            });
            Assert.Contains("[Seq] I PrintLogAndShowToast() grab done", log);
            Assert.Contains("[Toast] grab done", log);
            Assert.Contains("[Seq] E PrintErrorLogAndShowErrorToast() grab failed", log);
            Assert.Contains("[ErrorToast] grab failed", log);
        }

        [Fact]
        public void LightRetryValuesInStepAndRatioModes()
        {
            var subSeq = new TestSubSeq();
            var step = new LightRetryParams { LightRetryMode = eLightRetryMode.Step_OneWay, LightRetryStep = 10 };
            Assert.True(subSeq.IsStepMode(step.LightRetryMode));
            // Step_OneWay adds the step on each retry: 100 + 10 = 110.
            Assert.Equal(110, subSeq.Step(1, 100, step));
            step.LightRetryMode = eLightRetryMode.Step_Swing;
            Assert.True(subSeq.IsStepMode(step.LightRetryMode));
            // Step_Swing moves by count × step with an alternating sign: count 1 gives 100 - 10 =
            // 90 and count 2 gives 90 + 20 = 110.
            Assert.Equal(90, subSeq.Step(1, 100, step));
            Assert.Equal(110, subSeq.Step(2, 90, step));
            // Count 3 would take 10 - 30 below zero, and the expected result is 0.
            Assert.Equal(0, subSeq.Step(3, 10, step));

            var ratio = new LightRetryParams { LightRetryMode = eLightRetryMode.Ratio_OneWay, LightRetryRatio = 10 };
            Assert.False(subSeq.IsStepMode(ratio.LightRetryMode));
            // Ratio steps come from the origin: 10% of 200 is 20, so count 1 gives 100 + 20 = 120.
            Assert.Equal(120, subSeq.Ratio(1, 100, 200, ratio));
            ratio.LightRetryMode = eLightRetryMode.Ratio_Swing;
            // Swing at count 3 subtracts 3 × 20, so 100 - 60 = 40. The precision argument allows
            // for floating-point error.
            Assert.Equal(40, subSeq.Ratio(3, 100, 200, ratio), 9);
            // 50 - 60 would be negative, and the expected result is 0.
            Assert.Equal(0, subSeq.Ratio(3, 50, 200, ratio));
        }

        [Fact]
        public void ImgToolAsksTheEnvironmentAboutItsOwnConfigCopy()
        {
            // IpEnvironment is process-wide, so the finally block puts a DefaultIpEnvironment
            // back.
            IpAdapter.Instance.IpEnvironment = new TestIpEnvironment();
            try
            {
                var config = new CamConfig();
                var tool = new TestImgTool(config);
                // A new CamConfig reports no flip, no rotation and no height longer than width.
                Assert.False(tool.IsFlipEnabled() || tool.IsRotationEnabled() || tool.IsHeightLongerThanWidth());

                tool.ResetFlipAndRotation(new FlipAndRotation { ImageFlip = eImageFlip.Vertical, ImageRotation = eImageRotation.Rotate90 });
                // After the reset the tool reports a vertical flip and a 90° rotation, which swaps
                // height and width.
                Assert.True(tool.IsFlipEnabled() && tool.IsRotationEnabled() && tool.IsHeightLongerThanWidth());
                // The CamConfig passed to the constructor still has no flip, so the reset changed
                // the tool's own copy and not the caller's object.
                Assert.Equal(eImageFlip.None, config.FlipAndRotation.ImageFlip);
            }
            finally
            {
                IpAdapter.Instance.IpEnvironment = new DefaultIpEnvironment();
            }
        }

        [Fact]
        public void ExternalProcessRunsWithTheArgumentFileAndRaisesExeExited()
        {
            // Each run gets a unique temp folder. The script name contains a space, so the marker
            // is only written if the path reaches /bin/sh as one argument.
            string dir = Path.Combine(Path.GetTempPath(), "vision-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "arg file.sh"), marker = Path.Combine(dir, "ran");
            File.WriteAllText(script, $"echo ran > '{marker}'\n");
            // The semaphore counts exit callbacks, and each Wait takes one of them.
            var exited = new SemaphoreSlim(0);
            int otherCalls = 0;

            ExternalProcessor.StartExternalProcess("/bin/sh", script, () => exited.Release());
            Assert.True(exited.Wait(10000));
            // The marker file shows the script actually ran before the exit callback fired.
            Assert.True(File.Exists(marker));

            // A missing program starts nothing and leaves the callback as it was.
            ExternalProcessor.StartExternalProcess(Path.Combine(dir, "missing"), null, () => otherCalls++);
            // This call passes no callback, yet its exit still releases the semaphore, so the
            // callback from the first call is the one kept and otherCalls stays 0.
            ExternalProcessor.StartExternalProcess("/bin/true", Path.Combine(dir, "missing.arg"));
            Assert.True(exited.Wait(10000));
            Assert.Equal(0, otherCalls);
        }

        [Fact]
        public void PatternLookUpFindsTheAgentPatternAndTakesTheStepName()
        {
            var env = TestEnv.Create();
            // The recipe is stored without activating a recipe name.
            env.RecipeManager[VisionKeys.VisionRecipeKey] = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 1);
            var fov = VisionRecipeManager.GetFovInfos()[0];
            string fovName = VisionRecipeManager.GetFovRecipe(fov).FovName;
            // The stored pattern is indexed by FOV name and id 3, and the lookup below matches it
            // through PatternId 3.
            var pattern = new PatternInfo { PatternIndex = new PatternIndex(fov, fovName, 3), PatternName = "stored" };
            // PatternAgentManager is global, so it is cleared both before the test and in finally.
            PatternAgentManager.Clear();
            PatternAgentManager.SetAgent(fov, new TestPatternAgent(fov, pattern));
            try
            {
                // GetPatternInfo gets null as its first argument, and the agent is found from the
                // FOV.
                var found = new TestSubSeq().Pattern(fov, new ProcPatternInfo { PatternId = 3, PatternName = "Fov1_Align1_Proc1" });
                Assert.Same(pattern, found);
                // The lookup returns the stored instance itself with its PatternName overwritten
                // by the proc step's name, so it changes the stored object.
                Assert.Equal("Fov1_Align1_Proc1", found.PatternName);
                // No pattern has id 4, and the lookup is expected to throw NullReferenceException.
                Assert.Throws<NullReferenceException>(() => new TestSubSeq().Pattern(fov, new ProcPatternInfo { PatternId = 4 }));
            }
            finally
            {
                PatternAgentManager.Clear();
            }
        }

        /// <summary>
        /// Exposes the protected helpers of SubSeqBase to the tests and supplies a plain
        /// SequenceBuilder for a given name.
        /// </summary>
        private class TestSubSeq : SubSeqBase
        {
            public override SequenceBuilder Builder(string seqName) => new SequenceBuilder(seqName);
            public PatternInfo Pattern(FovInfo fov, ProcPatternInfo proc) => GetPatternInfo(null, fov, proc);
            public bool IsStepMode(eLightRetryMode mode) => IsLightRetryStepMode(mode);
            public double Step(int count, double current, LightRetryParams p) => GetLightRetryValueStepMode(count, current, p);
            public double Ratio(int count, double current, double origin, LightRetryParams p) => GetLightRetryValueRatioMode(count, current, origin, p);
        }

        /// <summary>
        /// Only GetPatterns returns data: a map holding the one pattern with no finder. Every other
        /// override returns null, 0, false or does nothing.
        /// </summary>
        private class TestPatternAgent : PatternAgentBase
        {
            private readonly Dictionary<PatternInfo, IPatternFinder> _map = new Dictionary<PatternInfo, IPatternFinder>();
            public TestPatternAgent(FovInfo fovInfo, PatternInfo pattern) : base(fovInfo) { _map[pattern] = null; }

            public override Dictionary<PatternInfo, IPatternFinder> GetPatterns() => _map;
            public override List<PatternInfo> GetMainPatterns(SubSysInfo s, eFovId id) => null;
            public override List<PatternInfo> GetMainPatterns(FovInfo f) => null;
            public override PatternInfo GetPatternInfo(FovInfo f, int id) => null;
            public override string GetPatternInfoPath() => null;
            public override int LoadPatterns() => 0;
            public override int CopyPattern(PatternIndex a, PatternIndex b) => 0;
            public override PatternResult FindPattern(PatternInfo p, object i, ICameraDisplay d, FixtureResult x) => null;
            public override void Draw(PatternInfo p, PatternResult r, ICameraDisplay d, bool isFixture = false) { }
            public override PatternResult FindPattern(PatternInfo p, object i, ROI findRoi = null) => null;
            public override PatternResult FindPatternBlock(PatternInfo p, object i, ROI findRoi = null) => null;
            public override IPatternFinder CreatePattern(PatternInfo p) => null;
            public override List<PatternInfo> GetPatternInfoListFromFiles(string path) => null;
            public override int GetMilSystemId(eCamId c) => 0;
            public override int GetFindNumber(PatternInfo p) => 0;
            public override object GetTool(PatternInfo p) => null;
            public override bool IsTrainPattern(PatternInfo p) => false;
            public override bool IsDeletable(PatternInfo p, int n) => false;
        }

        /// <summary>
        /// Binds to CAM1 with the given config. All behaviour comes from ImgToolBase.
        /// </summary>
        private class TestImgTool : ImgToolBase
        {
            public TestImgTool(CamConfig camConfig) : base(eCamId.CAM1, camConfig) { }
        }
    }
}
