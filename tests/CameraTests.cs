/*
 * Exercises CamConfig copying and trigger rules, the camera base class through TestCamera, the
 * agent and display registries, and the image tester's load-crop-display pipeline. Most tests call
 * TestEnv.Create first, because the library keeps registries, the IP environment and the recipe in
 * static state. Tests that install TestIpEnvironment put DefaultIpEnvironment back, so later tests
 * see the default again. Config builds a camera config from the library default with a chosen
 * image size, crop ratios and rotation. The expected crop values are traced from those inputs: for
 * example, 2000x1000 at ratios 0.5 and 0.8 gives a 1000x800 crop centred at (1000,500).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aurora.Api;
using Aurora.Api.DataType;
using Xunit;

namespace VisionCommon.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Fields not set here keep their values from GetDefaultConfig. The ratios scale the crop
        /// width and height against the image size.
        /// </summary>
        private static CamConfig Config(int width, int height, double ratioX, double ratioY, eImageRotation rotation = eImageRotation.None)
        {
            // The result of GetDefaultConfig is cast because the helper needs the concrete
            // CamConfig members.
            var config = (CamConfig)CamConfig.GetDefaultConfig();
            config.ImageSize = new ImageSize { Width = width, Height = height };
            config.ImageSizeRatioX = ratioX;
            config.ImageSizeRatioY = ratioY;
            config.FlipAndRotation.ImageRotation = rotation;
            return config;
        }

        [Fact]
        public void CamConfigCloneAndCopyKeepTheSetupCoordSystem()
        {
            var config = Config(2000, 1000, 0.5, 0.8);
            // A non-default rotation, Y flip and T direction make the coordinate-system comparison
            // meaningful: if a copy were left at defaults, the comparison would fail.
            config.SetupDirection = new SetupDirection { RotationX = 90, FlipY = eFlipY.True, DirectionT = eDirection.Minus };
            config.CamModel = eCamModel.Line;
            // The child cell gives the deep-copy check below something to edit.
            config.ChildImage.ChildBufRowCols.Add(new ChildBufRowCol { PosIdx = 1 });

            var clone = config.Clone();
            var copy = new CamConfig();
            config.CopyTo(copy);

            Assert.Equal(config.SetupDirection.ToCoordSystem(), clone.SetupDirection.ToCoordSystem());
            Assert.Equal(config.SetupDirection.ToCoordSystem(), copy.SetupDirection.ToCoordSystem());
            Assert.Equal(0.8, copy.ImageSizeRatioY);
            Assert.Equal((eCamModel.Line, eCamModel.Line), (clone.CamModel, copy.CamModel));
            // Deep copy: editing the clone's cell leaves the source alone.
            clone.ChildImage.ChildBufRowCols[0].PosIdx = 7;
            Assert.Equal(1, config.ChildImage.ChildBufRowCols[0].PosIdx);
        }

        [Fact]
        public void TriggerModesAndSortedChildCellsFollowTheirRules()
        {
            var config = new CamConfig();
            // The two checks are not negations of each other. The default config is
            // always-software. Turning on IsFlying makes it neither. Also clearing IsSoftware
            // while flying makes it always-hardware.
            Assert.True(config.IsAlwaysSwTrigger());
            Assert.False(config.IsAlwaysHwTrigger());
            config.TriggerMode.IsFlying = true;
            Assert.False(config.IsAlwaysSwTrigger());
            Assert.False(config.IsAlwaysHwTrigger());
            config.TriggerMode.IsSoftware = false;
            Assert.True(config.IsAlwaysHwTrigger());

            // The disabled cell (PosIdx 0) is absent from the result. The two enabled cells come
            // out as RowIdx 2 then RowIdx 0, which is the order of their PosIdx values 1 and 2.
            config.ChildImage.ChildBufRowCols.AddRange(new[]
            {
                new ChildBufRowCol { PosIdx = 2, RowIdx = 0 },
                new ChildBufRowCol { PosIdx = 0, RowIdx = 1, Enabled = false },
                new ChildBufRowCol { PosIdx = 1, RowIdx = 2 },
            });
            var sorted = config.ChildImage.GetSortedChildBufRowCols();
            Assert.Equal(new[] { 2, 0 }, sorted.ConvertAll(c => c.RowIdx));
        }

        [Fact]
        public void CameraCropRoiAndStateComeFromItsConfig()
        {
            TestEnv.Create();
            // With no rotation, the default environment leaves the crop axes as they are.
            IpAdapter.Instance.IpEnvironment = new DefaultIpEnvironment();
            var camera = new TestCamera("CAM1", Config(2000, 1000, 0.5, 0.8));

            ROI roi = camera.GetCropRoi();
            // Width is 2000 × 0.5 = 1000, height is 1000 × 0.8 = 800, and the centre is the image
            // centre (1000,500). Boxed doubles and ints are compared as they are, so the centre
            // must be double and the size int.
            Assert.Equal(new object[] { 1000.0, 500.0, 1000, 800 }, new object[] { roi.CenterX, roi.CenterY, roi.Width, roi.Height });

            camera.StartLive(null);
            Assert.True(camera.IsLiveOn());
            camera.StopLive();
            Assert.False(camera.IsLiveOn());
            // With no flying buffer set, both getters return null.
            Assert.Null(camera.GetFlyingImage(0));
            Assert.Null(camera.GetFlyingImages());
            camera.SetFlying(new object[] { "a", "b" }, 1);
            Assert.True(camera.IsFlyingRunning());
            // Index 1 selects "b". Index 2 is past the end and returns null instead of throwing.
            Assert.Equal("b", camera.GetFlyingImage(camera.GetCurrentFlyingIdx()));
            Assert.Equal(new object[] { "a", "b" }, camera.GetFlyingImages());
            Assert.Null(camera.GetFlyingImage(2));

            // TestIpEnvironment reports Rotate90 as height-longer-than-width, which makes
            // GetCropRoi swap the axes. The default is put back before the assert, so a failing
            // assert does not leave the test environment in place.
            IpAdapter.Instance.IpEnvironment = new TestIpEnvironment();
            camera.ResetFlipAndRotation(new FlipAndRotation { ImageRotation = eImageRotation.Rotate90 });
            roi = camera.GetCropRoi();
            IpAdapter.Instance.IpEnvironment = new DefaultIpEnvironment();
            // The axes are swapped: the centre becomes (500,1000), the width is 1000 × 0.8 = 800
            // and the height is 2000 × 0.5 = 1000.
            Assert.Equal(new object[] { 500.0, 1000.0, 800, 1000 }, new object[] { roi.CenterX, roi.CenterY, roi.Width, roi.Height });
        }

        [Fact]
        public void GrabBufferEventIsPublishedOnlyWhenRatioOrRotationChanges()
        {
            var env = TestEnv.Create();
            var from = new List<string>();
            // Collects the From field of each message, which is the publishing camera's device id.
            env.EventObservable.AsObservable(VisionEventId.UPDATE_GRAB_IMAGE_BUFFER).Subscribe(m => from.Add(m.From));
            var config = new CamConfig();
            var camera = new TestCamera("CAM3", config);

            // The first check on an unchanged config publishes nothing. The ratio change publishes
            // once, and a repeat check with no new change adds nothing. The rotation change then
            // adds a second message.
            camera.CheckRotationChanged();
            Assert.Empty(from);
            config.ImageSizeRatioX = 0.5;
            camera.CheckRotationChanged();
            camera.CheckRotationChanged();
            Assert.Equal(new[] { "CAM3" }, from);
            config.FlipAndRotation.ImageRotation = eImageRotation.Rotate180;
            camera.CheckRotationChanged();
            Assert.Equal(2, from.Count);
        }

        [Fact]
        public void CameraAgentBindsToTheRecipeCameraAndRebindsOnRecipeUpdate()
        {
            var env = TestEnv.Create();
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 1);
            env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
            var config1 = new CamConfig { Name = "one" };
            var config2 = new CamConfig { Name = "two" };
            var camera1 = new TestCamera("CAM1", config1);
            var camera2 = new TestCamera("CAM2", config2);
            env.DeviceManager.AddDevice(camera1, config1);
            env.DeviceManager.AddDevice(camera2, config2);

            // The agent resolves its device at construction from the camera id the recipe gives
            // its FOV, which here is camera1.
            var agent = new TestCameraAgent(VisionRecipeManager.GetFovInfos()[0]);
            Assert.Same(camera1, agent.GetDevice());
            Assert.Same(config1, agent.Config);

            recipe.UnitRecipes[0].SubSysRecipes[0].FovRecipes[0].CamRecipe.CamId = eCamId.CAM2;
            // An item-changed event for a different key leaves the binding alone even though CamId
            // has changed. Only the vision recipe key triggers a rebind.
            env.EventPublisher.Publish(new EventMessage("Recipe", "AURORA_SYS_RECIPE_ITEM_CHANGED", "OtherKey"));
            Assert.Same(camera1, agent.GetDevice());
            env.EventPublisher.Publish(new EventMessage("Recipe", "AURORA_SYS_RECIPE_ITEM_CHANGED", VisionKeys.VisionRecipeKey));
            Assert.Same(camera2, agent.GetDevice());
            Assert.Same(config2, agent.Config);

            // A FOV that leaves the recipe and comes back is bound again.
            var fovRecipes = recipe.UnitRecipes[0].SubSysRecipes[0].FovRecipes;
            var fovRecipe = fovRecipes[0];
            // Removing the FOV, publishing, switching its CamId back and re-adding it shows that a
            // FOV absent for one update is bound again on the next.
            fovRecipes.Remove(fovRecipe);
            env.EventPublisher.Publish(new EventMessage("Recipe", "AURORA_SYS_RECIPE_ITEM_CHANGED", VisionKeys.VisionRecipeKey));
            fovRecipe.CamRecipe.CamId = eCamId.CAM1;
            fovRecipes.Add(fovRecipe);
            env.EventPublisher.Publish(new EventMessage("Recipe", "AURORA_SYS_RECIPE_ITEM_CHANGED", VisionKeys.VisionRecipeKey));
            Assert.Same(camera1, agent.GetDevice());
        }

        [Fact]
        public void AgentAndDisplayRegistries()
        {
            TestEnv.Create();
            // sameFov is a separate object with equal fields. Both registries treat it as the same
            // key as fov.
            var fov = new FovInfo(eUnitId.Unit1, "U", eSubSysId.SubSys1, "S", eFovId.Fov1);
            var sameFov = new FovInfo(eUnitId.Unit1, "U", eSubSysId.SubSys1, "S", eFovId.Fov1);
            // CameraAgentManager is static, so it is cleared first to drop agents registered by
            // earlier tests.
            CameraAgentManager.Clear();
            var agent = new TestCameraAgent(fov);
            CameraAgentManager.SetCameraAgent(fov, agent);
            // A second registration for an equal FOV does not replace the first, so the original
            // agent is still returned.
            CameraAgentManager.SetCameraAgent(sameFov, new TestCameraAgent(fov));
            Assert.Same(agent, CameraAgentManager.GetCameraAgent(sameFov));
            CameraAgentManager.Clear();
            Assert.Null(CameraAgentManager.GetCameraAgent(fov));

            var display = new TestDisplay();
            var later = new TestDisplay();
            CameraDisplayManager.SetDisplay(eDisplayType.Main_2, fov, display);
            // The display registry differs: a later registration for the same FOV and display type
            // replaces the earlier one.
            CameraDisplayManager.SetDisplay(eDisplayType.Main_2, sameFov, later);
            Assert.Same(later, CameraDisplayManager.GetDisplay(fov, eDisplayType.Main_2));
            // A lookup with a display type that has no registration returns null.
            Assert.Null(CameraDisplayManager.GetDisplay(fov, eDisplayType.Setup));
            Assert.True(CamCommon.IsMainType(eDisplayType.Main_5));
            Assert.False(CamCommon.IsMainType(eDisplayType.Setup));
        }

        [Fact]
        public void ImageTesterFeedsOneFileACallThroughLoadCropAndDisplay()
        {
            var env = TestEnv.Create();
            env.RecipeManager[VisionKeys.VisionRecipeKey] = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 2);
            var config1 = Config(2000, 1000, 0.5, 0.8);
            var config2 = Config(2000, 1000, 0.5, 0.8, eImageRotation.Rotate270);
            env.DeviceManager.AddDevice(new TestCamera("CAM1", config1), config1);
            env.DeviceManager.AddDevice(new TestCamera("CAM2", config2), config2);
            // Replaces the tester cache with an empty dictionary, so testers built for earlier
            // tests' recipes are not returned here.
            StaticState.Set(typeof(VisionImageTesterManagerBase), "_VisionImageTesters", new Dictionary<FovInfo, VisionImageTesterBase>());
            // File text becomes the image and the crop becomes a readable string, so each result
            // shows which file and which ROI were used.
            IpAdapter.Instance.IpEnvironment = new TestIpEnvironment();
            string dir = Aurora.ApplicationExt.DataPath;
            string fileA = Path.Combine(dir, "a.img"), fileB = Path.Combine(dir, "b.img");
            File.WriteAllText(fileA, "A");
            File.WriteAllText(fileB, "B");
            try
            {
                // Register must run before GetVisionImageTester. Each FOV then gets its own
                // tester.
                VisionImageTesterFactory.Register();
                var fovs = VisionRecipeManager.GetFovInfos();
                var tester = VisionImageTesterManagerBase.GetVisionImageTester(fovs[0]);
                var tester2 = VisionImageTesterManagerBase.GetVisionImageTester(fovs[1]);
                Assert.NotSame(tester, tester2);

                var display = new TestDisplay();
                object image = null;
                // The middle path does not exist, to show how the tester handles a failed load
                // partway through the list.
                var paths = new List<string> { fileA, Path.Combine(dir, "missing.img"), fileB };
                tester.SetTestImagePath(paths);
                // The first call loads "A" and crops it with CAM1's config. It then drives the
                // display in the order fit to image size, clear all graphics, set image.
                Assert.Equal(0, tester.GetCurrentImage(display, ref image));
                Assert.Equal("A|1000,500 1000x800", image);
                Assert.Equal(new[] { "Fit 2000x1000", "Clear ALL", "Set" }, display.Calls);
                Assert.Same(image, display.Image);
                // The missing file makes the call return -1000000 and leaves the caller's image
                // unchanged. The tester still moves past that path, so the next call gets B.
                Assert.Equal(-1000000, tester.GetCurrentImage(display, ref image));
                Assert.Equal("A|1000,500 1000x800", image);
                // A null display is accepted; the image is still returned.
                Assert.Equal(0, tester.GetCurrentImage(null, ref image));
                Assert.Equal("B|1000,500 1000x800", image);
                // Once all three paths are used, a fourth call throws ArgumentOutOfRangeException
                // instead of returning an error code.
                Assert.Throws<ArgumentOutOfRangeException>(() => tester.GetCurrentImage(null, ref image));
                // Feeding the same list again starts over and leaves the caller's list as it was.
                tester.SetTestImagePath(paths);
                Assert.Equal(0, tester.GetCurrentImage(null, ref image));
                Assert.Equal("A|1000,500 1000x800", image);
                Assert.Equal(3, paths.Count);

                // The second FOV crops with its own camera's config, here with the axes swapped.
                tester2.SetTestImagePath(new List<string> { fileB });
                // CAM2's config has Rotate270, so the crop axes swap: the centre becomes
                // (500,1000) and the size 800x1000.
                Assert.Equal(0, tester2.GetCurrentImage(null, ref image));
                Assert.Equal("B|500,1000 800x1000", image);
            }
            finally
            {
                // Runs even when an assert fails. The written .img files are left in the data
                // folder.
                IpAdapter.Instance.IpEnvironment = new DefaultIpEnvironment();
            }
        }
    }

    /// <summary>
    /// Exposes the protected _CamConfig so tests can see which config an agent is bound to.
    /// GetImageSize reads from that bound config, and every other member returns a fixed answer.
    /// </summary>
    public class TestCameraAgent : CameraAgentBase
    {
        public TestCameraAgent(FovInfo fovInfo) : base(fovInfo) { }

        public CamConfig Config => _CamConfig;

        public override int GetGrabImageFromBuffer(ICameraDisplay d, ref object i) => 0;
        public override int GrabSync(ICameraDisplay d, ref object i) => 0;
        public override void StartLive(ICameraDisplay d) { }
        public override void StopLive() { }
        public override bool IsLiveRunning() => false;
        public override ImageSize GetImageSize() => _CamConfig.ImageSize;
        public override object CloneImageBuffer() => null;
        public override double GetExposure() => 0;
        public override int SetExposure(double ms) => 0;
        public override int ResetFlipAndRotation(FlipAndRotation f) => 0;
        public override int Activate() => 0;
        public override int Deactivate() => 0;
        public override int StartFlying(FovInfo f, object param = null) => 0;
        public override int StopFlying(object param = null) => 0;
        public override bool IsFlyingRunning() => false;
        public override int GetCurrentFlyingIdx() => 0;
        public override object GetFlyingImage(int n) => null;
        public override object[] GetFlyingImages() => null;
        public override object GetParentImage() => null;
        public override int VerifyChildImage(ICameraDisplay d, ref object i) => 0;
    }
}
