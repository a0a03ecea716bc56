/*
 * Checks the activation flags and window titles that CamViewWindowUtil keeps for FOV camera view
 * windows. The flags live in the static _IsFovCamViewWindowActivateds, which is shared by every
 * test. That is why each test clears it through TwoFovs first and again at its end.
 */
using System.Collections.Generic;
using Xunit;

namespace VisionCommon.Tests
{
    public class CamViewWindowTests
    {
        /// <summary>
        /// Builds the fixture. Fov1 shows on Main_1 at RC_00. Fov2 shows on Main_1 at RC_01 and on
        /// Main_2 at RC_00.
        /// </summary>
        static List<FovInfo> TwoFovs()
        {
            // Only the first unit's first subsystem is used; the test needs its FOV recipes at
            // index 0 and 1.
            var recipe = ActiveRecipe.Create(2);
            var fovs = recipe.UnitRecipes[0].SubSysRecipes[0].FovRecipes;
            fovs[0].MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_1, FovUiPos = eFovUiPos.RC_00 });
            fovs[1].MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_1, FovUiPos = eFovUiPos.RC_01 });
            fovs[1].MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_2, FovUiPos = eFovUiPos.RC_00 });
            // Clears flags left over from any other test before this one sets its own.
            CamViewWindowUtil._IsFovCamViewWindowActivateds.Clear();
            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U1"), eSubSysId.SubSys1, "S1");
            return new List<FovInfo> { new FovInfo(subSys, eFovId.Fov1), new FovInfo(subSys, eFovId.Fov2) };
        }

        [Fact]
        public void ActivatedWindowTitleCarriesItsFovPosition()
        {
            var fovs = TwoFovs();

            CamViewWindowUtil.SetFovCamViewWindowActivated(fovs[1], eDisplayType.Main_1, true);

            Assert.True(CamViewWindowUtil.IsFovCamViewWindowActivated(fovs[1], eDisplayType.Main_1));
            // When active, the title ends with the FOV's UI position in brackets; when inactive it
            // is the bare title.
            Assert.Equal("Fov Camera View Window [RC_01]", CamViewWindowUtil.GetFovCamViewWindowTitle(fovs[1], eDisplayType.Main_1));
            Assert.False(CamViewWindowUtil.IsFovCamViewWindowActivated(fovs[0], eDisplayType.Main_1));
            Assert.Equal("Fov Camera View Window", CamViewWindowUtil.GetFovCamViewWindowTitle(fovs[0], eDisplayType.Main_1));
            CamViewWindowUtil._IsFovCamViewWindowActivateds.Clear();
        }

        [Fact]
        public void ActivationIsKeptPerUiPositionOfTheDisplay()
        {
            // Fov2 on Main_2 and Fov1 on Main_1 sit at the same position, RC_00. Setting either
            // one therefore changes what the other reports, while Fov2 on Main_1 (RC_01) stays
            // off.
            var fovs = TwoFovs();

            // Fov2 on Main_2 sits at RC_00, the same position as Fov1 on Main_1.
            CamViewWindowUtil.SetFovCamViewWindowActivated(fovs[1], eDisplayType.Main_2, true);
            Assert.True(CamViewWindowUtil.IsFovCamViewWindowActivated(fovs[0], eDisplayType.Main_1));
            Assert.False(CamViewWindowUtil.IsFovCamViewWindowActivated(fovs[1], eDisplayType.Main_1));

            // Turning off Fov1 on Main_1 also clears Fov2 on Main_2, because both share RC_00. Its
            // title then loses the bracketed position.
            CamViewWindowUtil.SetFovCamViewWindowActivated(fovs[0], eDisplayType.Main_1, false);
            Assert.False(CamViewWindowUtil.IsFovCamViewWindowActivated(fovs[1], eDisplayType.Main_2));
            Assert.Equal("Fov Camera View Window", CamViewWindowUtil.GetFovCamViewWindowTitle(fovs[1], eDisplayType.Main_2));
            // Leaves the shared static flags empty for whichever test runs next.
            CamViewWindowUtil._IsFovCamViewWindowActivateds.Clear();
        }
    }
}
