/*
 * Tests the recipe tree of units, subsystems, FOVs and aligns. Ids are set by list position and
 * renumbered when items are added or removed, and default names follow the ids while custom names
 * stay. The FOV and align lists are capped, with the overflow item marked None and an error toast
 * written. Unit and subsystem clones keep that numbering and are deep copies down to nested
 * points, angles and lists.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace VisionCommon.Tests
{
    public class RecipeTreeTests
    {
        [Fact]
        public void IdsAndNamesFollowPositions()
        {
            // The same tree checks run for the recipe, model and ingredient definitions.
            foreach (VisionDef def in new VisionDef[] { new VisionRecipeDef(), new VisionModelDef(), new VisionIngredientDef() })
            {
                // BuildRecipe fills def in place (the result is not used): one unit with one
                // subsystem and three FOVs.
                TestEnv.BuildRecipe(def, 3);
                // The added unit becomes Unit2 and keeps its custom name Loader.
                def.UnitRecipes.Add(new UnitRecipe { UnitName = "Loader" });
                var subSys = def.UnitRecipes[0].SubSysRecipes[0];
                // The added subsystem is numbered SubSys2 and gets that default name.
                def.UnitRecipes[0].SubSysRecipes.Add(new SubSysRecipe());
                // Five aligns, the fourth named Fine. It keeps its name while the others get
                // Align1…Align5 from their positions.
                for (int i = 0; i < 5; i++) subSys.AlignRecipes.Add(i == 3 ? new AlignRecipe { AlignName = "Fine" } : new AlignRecipe());

                Assert.Equal(new[] { eUnitId.Unit1, eUnitId.Unit2 }, def.GetUnitIds().ToArray());
                Assert.Equal("Loader", def.GetUnitName(eUnitId.Unit2));
                Assert.Equal(new[] { "SubSys1", "SubSys2" }, def.GetSubSysNames(eUnitId.Unit1));
                Assert.Equal(new[] { "Fov1", "Fov2", "Fov3" }, def.GetFovInfos().Select(f => f.FovName));
                Assert.Equal(new[] { "Align1", "Align2", "Align3", "Fine", "Align5" }, def.GetAlignInfos().Select(a => a.AlignName));

                // Worked: after the first FOV is removed, Left moves to Fov1 and keeps its name,
                // while the old Fov3 becomes Fov2 and its default name becomes Fov2 as well.
                subSys.FovRecipes[1].FovName = "Left";
                subSys.FovRecipes.RemoveAt(0);
                Assert.Equal(new[] { "Fov1:Left", "Fov2:Fov2" }, subSys.FovRecipes.Select(f => f.FovId + ":" + f.FovName));
                // Removing Unit1 renumbers Loader to Unit1 without touching its name.
                def.UnitRecipes.RemoveAt(0);
                Assert.Equal("Unit1:Loader", def.UnitRecipes[0].UnitId + ":" + def.UnitRecipes[0].UnitName);
            }
        }

        [Fact]
        public void FovAndAlignCapsMarkTheExtraItemNoneWithAToast()
        {
            var subSys = new SubSysRecipe();
            // Four FOVs and five aligns fill both lists to their caps, so the next add of each
            // overflows.
            for (int i = 0; i < 4; i++) subSys.FovRecipes.Add(new FovRecipe());
            for (int i = 0; i < 5; i++) subSys.AlignRecipes.Add(new AlignRecipe());
            var extraFov = new FovRecipe();
            var extraAlign = new AlignRecipe();

            // CaptureConsole collects the console output written during the adds, which is where
            // the error toasts appear.
            string output = StaticState.CaptureConsole(() => { subSys.FovRecipes.Add(extraFov); subSys.AlignRecipes.Add(extraAlign); });

            // Items already in the lists keep their ids; only the overflow items get None.
            Assert.Equal(eFovId.Fov4, subSys.FovRecipes[3].FovId);
            Assert.Equal(eFovId.None, extraFov.FovId);
            Assert.Equal(eAlignId.Align5, subSys.AlignRecipes[4].AlignId);
            Assert.Equal(eAlignId.None, extraAlign.AlignId);
            // The toast text names the list and its cap.
            Assert.Contains("[ErrorToast] The maximum count of FovRecipes cannot exceed 4.", output);
            Assert.Contains("[ErrorToast] The maximum count of AlignRecipes cannot exceed 5.", output);
        }

        [Fact]
        public void ClonedUnitAndSubSysKeepNumbering()
        {
            var unit = TestEnv.BuildRecipe(new VisionRecipeDef(), 2).UnitRecipes[0].Clone();
            // A subsystem added to the cloned unit is still numbered and named SubSys2, so the
            // clone's list keeps the renumbering behaviour.
            unit.SubSysRecipes.Add(new SubSysRecipe());
            Assert.Equal("SubSys2:SubSys2", unit.SubSysRecipes[1].SubSysId + ":" + unit.SubSysRecipes[1].SubSysName);

            // In the cloned subsystem, the new FOV becomes Fov3 and the second added align becomes
            // Align2. Removing the first FOV then renumbers the rest from Fov1.
            var subSys = unit.SubSysRecipes[0].Clone();
            subSys.FovRecipes.Add(new FovRecipe());
            subSys.AlignRecipes.Add(new AlignRecipe());
            subSys.AlignRecipes.Add(new AlignRecipe());
            Assert.Equal(new[] { "Fov1", "Fov2", "Fov3" }, subSys.FovRecipes.Select(f => f.FovId + "").ToArray());
            Assert.Equal(eAlignId.Align2, subSys.AlignRecipes[1].AlignId);
            subSys.FovRecipes.RemoveAt(0);
            Assert.Equal(new[] { eFovId.Fov1, eFovId.Fov2 }, subSys.FovRecipes.Select(f => f.FovId).ToArray());
        }

        [Fact]
        public void ClonesAreIndependentCopies()
        {
            // One FOV, with an align and non-default values set on nested objects below, so that
            // shared references would show up after cloning.
            var subSys = TestEnv.BuildRecipe(new VisionRecipeDef(), 1).UnitRecipes[0].SubSysRecipes[0];
            subSys.AlignRecipes.Add(new AlignRecipe());
            subSys.CalRecipe.CoordSystem = new CoordSystem(Angle.CreateWithDegree(90), eFlipY.True, eDirection.Minus);
            subSys.CalRecipe.ThetaOrigin = new StaticPoint(1, 2);
            subSys.SubSysSetupRecipe.CenterTuningRecipe = new CenterTuningRecipe { MaxCnt = 7 };
            subSys.InspRecipe.AttachInspRecipe = new AttachInspRecipe();
            subSys.InspRecipe.AttachInspRecipe.AttachInspParams.Add(new AttachInspParam { SpecW = 3 });
            var fov = subSys.FovRecipes[0];
            fov.MainUiRecipes.Add(new MainUiRecipe { FovUiPos = eFovUiPos.RC_12 });
            fov.CalFovRecipe.FovCenter = new StaticPoint(5, 6);
            fov.PatternRecipe.ProcPatternInfos.Add(new ProcPatternInfo { PatternId = 2 });
            fov.FovSetupRecipe.AutoFocusRecipe = new AutoFocusRecipe();
            fov.CamCalibrationRecipe.Used = fov.CamCalibrationRecipe.Enabled = true;
            // The light and pre-processing parameters are cloned on their own further down, to
            // check their lists.
            var light = new LightRecipe { LightId = eLightId.Light2 };
            light.LightInfo.LightParams.Add(new LightParam { Level = 40 });
            var pre = new PreProcessingParam();
            pre.FilParam.Types.Add(eFilteringType.Median);
            pre.MorphParam.RepeatCounts.Add(2);
            pre.BinParam.ThresholdLow = 10;

            // The clone first carries the set values (asserted just below), then every nested
            // value is changed on the clone.
            var clone = subSys.Clone();
            var cloneFov = clone.FovRecipes[0];
            Assert.Equal(eFlipY.True, clone.CalRecipe.CoordSystem.FlipY);
            Assert.Equal(90, clone.CalRecipe.CoordSystem.RotationX.Degree);
            Assert.Equal(7, clone.SubSysSetupRecipe.CenterTuningRecipe.MaxCnt);
            Assert.Equal(eFovUiPos.RC_12, cloneFov.MainUiRecipes[0].FovUiPos);
            Assert.True(cloneFov.CamCalibrationRecipe.Used && cloneFov.CamCalibrationRecipe.Enabled);
            clone.CalRecipe.CoordSystem.RotationX.Degree = 0;
            clone.CalRecipe.ThetaOrigin.X = 9;
            clone.LayoutRecipe.MotorDirection.FlipY = eFlipY.True;
            clone.TeachingDirectorRecipe.CoordSystem.DirectionT = eDirection.Minus;
            clone.CoordConvRecipe.CoordSystem.DirectionZ = eDirection.Minus;
            clone.ProcRecipe.GrabDelay = 1;
            clone.SubSysSetupRecipe.CenterTuningRecipe.Spec.X = 9;
            clone.InspRecipe.AttachInspRecipe.AttachInspParams[0].SpecW = 9;
            clone.AlignRecipes[0].AlignThetaOrigin.Offset.X = 9;
            clone.AlignRecipes[0].ProcParams.LightRetryParams.LightRetryEnabled = true;
            cloneFov.MainUiRecipes[0].FovUiPos = eFovUiPos.RC_00;
            cloneFov.CalFovRecipe.FovCenter.X = 9;
            cloneFov.RefPointRecipe.Offset.X = 9;
            cloneFov.PatternRecipe.ProcPatternInfos[0].PatternId = 9;
            cloneFov.FovSetupRecipe.AutoFocusRecipe.SharpnessRoi.Width = 9;
            cloneFov.CamCalibrationRecipe.Used = false;
            var lightClone = light.Clone();
            lightClone.LightInfo.LightParams[0].Level = 9;
            var preClone = pre.Clone();
            preClone.FilParam.Types.Clear();
            preClone.MorphParam.RepeatCounts.Clear();
            preClone.BinParam.ThresholdLow = 9;

            // Each original keeps its value, so none of the points, angles, settings or lists are
            // shared with the clone.
            Assert.Equal(90, subSys.CalRecipe.CoordSystem.RotationX.Degree);
            Assert.Equal(1, subSys.CalRecipe.ThetaOrigin.X);
            Assert.Equal(eFlipY.False, subSys.LayoutRecipe.MotorDirection.FlipY);
            Assert.Equal(eDirection.Plus, subSys.TeachingDirectorRecipe.CoordSystem.DirectionT);
            Assert.Equal(eDirection.Plus, subSys.CoordConvRecipe.CoordSystem.DirectionZ);
            // 50 is the original's untouched grab delay, unaffected by the 1 set on the clone.
            Assert.Equal(50, subSys.ProcRecipe.GrabDelay);
            Assert.Equal(0, subSys.SubSysSetupRecipe.CenterTuningRecipe.Spec.X);
            Assert.Equal(3, subSys.InspRecipe.AttachInspRecipe.AttachInspParams[0].SpecW);
            Assert.Equal(0, subSys.AlignRecipes[0].AlignThetaOrigin.Offset.X);
            Assert.False(subSys.AlignRecipes[0].ProcParams.LightRetryParams.LightRetryEnabled);
            Assert.Equal(eFovUiPos.RC_12, fov.MainUiRecipes[0].FovUiPos);
            Assert.Equal(5, fov.CalFovRecipe.FovCenter.X);
            Assert.Equal(0, fov.RefPointRecipe.Offset.X);
            Assert.Equal(2, fov.PatternRecipe.ProcPatternInfos[0].PatternId);
            // 200 is the width the original got from new AutoFocusRecipe(), not the 9 set on the
            // clone.
            Assert.Equal(200, fov.FovSetupRecipe.AutoFocusRecipe.SharpnessRoi.Width);
            Assert.True(fov.CamCalibrationRecipe.Used);
            Assert.Equal(40, light.LightInfo.LightParams[0].Level);
            // Clearing the clone's lists leaves one entry in each original list, so the lists are
            // copied, not shared.
            Assert.Single(pre.FilParam.Types);
            Assert.Single(pre.MorphParam.RepeatCounts);
            Assert.Equal(10, pre.BinParam.ThresholdLow);
        }
    }
}
