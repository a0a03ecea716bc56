using System;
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
            Assert.Equal("Align", SubSeqManager.CreateSubSeqBuilder(new TestSubSeq(), "Align").Name);
            Assert.Throws<NullReferenceException>(() => SubSeqManager.CreateSubSeqBuilder("not a sub-sequence", "Align"));
        }

        [Fact]
        public void GrabDelayComesFromTheSubsystemRecipeElseTheDefault()
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 1);
            recipe.UnitRecipes[0].SubSysRecipes[0].ProcRecipe.GrabDelay = 300;
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            var subSeq = new TestSubSeq();

            var watch = Stopwatch.StartNew();
            subSeq.ApplyGrabDelay(VisionRecipeManager.GetSubSysInfos()[0]);
            Assert.InRange(watch.ElapsedMilliseconds, 290, 5000);
            watch.Restart();
            subSeq.ApplyGrabDelay(new SubSysInfo(new UnitInfo(eUnitId.Unit2, "U2"), eSubSysId.SubSys1, "S"));
            Assert.InRange(watch.ElapsedMilliseconds, 40, 280);
        }

        [Fact]
        public void LogAndToastGoToTheLoggerAndTheHostToasts()
        {
            var subSeq = new TestSubSeq();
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
            var s = new TestSubSeq();
            var step = new LightRetryParams { LightRetryMode = eLightRetryMode.Step_OneWay, LightRetryStep = 10 };
            Assert.True(s.IsStepMode(step.LightRetryMode));
            Assert.Equal(110, s.Step(1, 100, step));
            step.LightRetryMode = eLightRetryMode.Step_Swing;
            Assert.True(s.IsStepMode(step.LightRetryMode));
            Assert.Equal(90, s.Step(1, 100, step));
            Assert.Equal(110, s.Step(2, 90, step));
            Assert.Equal(0, s.Step(3, 10, step));

            var ratio = new LightRetryParams { LightRetryMode = eLightRetryMode.Ratio_OneWay, LightRetryRatio = 10 };
            Assert.False(s.IsStepMode(ratio.LightRetryMode));
            Assert.Equal(120, s.Ratio(1, 100, 200, ratio));
            ratio.LightRetryMode = eLightRetryMode.Ratio_Swing;
            Assert.Equal(40, s.Ratio(3, 100, 200, ratio), 9);
            Assert.Equal(0, s.Ratio(3, 50, 200, ratio));
        }

        [Fact]
        public void ImgToolAsksTheEnvironmentAboutItsOwnConfigCopy()
        {
            IpAdapter.Instance.IpEnvironment = new TestIpEnvironment();
            try
            {
                var config = new CamConfig();
                var tool = new TestImgTool(config);
                Assert.False(tool.IsFlipEnabled() || tool.IsRotationEnabled() || tool.IsHeightLongerThanWidth());

                tool.ResetFlipAndRotation(new FlipAndRotation { ImageFlip = eImageFlip.Vertical, ImageRotation = eImageRotation.Rotate90 });
                Assert.True(tool.IsFlipEnabled() && tool.IsRotationEnabled() && tool.IsHeightLongerThanWidth());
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
            string dir = Path.Combine(Path.GetTempPath(), "vision-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "arg file.sh"), marker = Path.Combine(dir, "ran");
            File.WriteAllText(script, $"echo ran > '{marker}'\n");
            var exited = new SemaphoreSlim(0);
            int otherCalls = 0;

            ExternalProcessor.StartExternalProcess("/bin/sh", script, () => exited.Release());
            Assert.True(exited.Wait(10000));
            Assert.True(File.Exists(marker));

            // A missing program starts nothing and leaves the callback as it was.
            ExternalProcessor.StartExternalProcess(Path.Combine(dir, "missing"), null, () => otherCalls++);
            ExternalProcessor.StartExternalProcess("/bin/true", Path.Combine(dir, "missing.arg"));
            Assert.True(exited.Wait(10000));
            Assert.Equal(0, otherCalls);
        }

        private class TestSubSeq : SubSeqBase
        {
            public override SequenceBuilder Builder(string seqName) => new SequenceBuilder(seqName);
            public bool IsStepMode(eLightRetryMode mode) => IsLightRetryStepMode(mode);
            public double Step(int count, double current, LightRetryParams p) => GetLightRetryValueStepMode(count, current, p);
            public double Ratio(int count, double current, double origin, LightRetryParams p) => GetLightRetryValueRatioMode(count, current, origin, p);
        }

        private class TestImgTool : ImgToolBase
        {
            public TestImgTool(CamConfig camConfig) : base(eCamId.CAM1, camConfig) { }
        }
    }
}
