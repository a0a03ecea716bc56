/*
 * Tests for composing screen shots and for thumbnail defaults. Layout activates a recipe and gives
 * each FOV a grid position on Main_1 and on Main_2. ScreenShotUtil uses those positions to find
 * the left-top FOV and its right and bottom neighbours, sizes a canvas from them, and MergeImages
 * draws a tile onto the canvas at an offset. The thumbnail test changes the global
 * MainDef.MAIN_THEME and restores it in a finally block.
 */
using System.Collections.Generic;
using System.Drawing;
using Aurora.View;
using Xunit;

namespace VisionCommon.Tests
{
    public class ScreenShotTests
    {
        /// <summary>
        /// An activated recipe whose FOVs sit at the given Main_1 positions; FOV i also sits at
        /// RC_00 + i on Main_2.
        /// </summary>
        static List<FovInfo> Layout(params eFovUiPos[] main1)
        {
            // The returned recipe is edited in place below, and the FovInfos use the same
            // subsystem names that ActiveRecipe writes.
            var recipe = ActiveRecipe.Create(main1.Length);
            var fovInfos = new List<FovInfo>();
            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U1"), eSubSysId.SubSys1, "S1");
            for (int i = 0; i < main1.Length; i++)
            {
                var fov = recipe.UnitRecipes[0].SubSysRecipes[0].FovRecipes[i];
                fov.MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_1, FovUiPos = main1[i] });
                // Casting i gives the first enum values in order, which the layout test treats as
                // FOVs side by side on row 0.
                fov.MainUiRecipes.Add(new MainUiRecipe { MainDisplayType = eDisplayType.Main_2, FovUiPos = (eFovUiPos)i });
                fovInfos.Add(new FovInfo(subSys, fov.FovId));
            }
            return fovInfos;
        }

        [Fact]
        public void ScreenShotCanvasHoldsTheLeftTopTileAndItsNeighbours()
        {
            // RC_01 is the left-top tile, RC_02 lies to its right and RC_11 below it, so the
            // canvas spans two tiles each way.
            var fovs = Layout(eFovUiPos.RC_02, eFovUiPos.RC_01, eFovUiPos.RC_11);
            var images = new Dictionary<FovInfo, Bitmap>();
            foreach (var fov in fovs)
                images[fov] = new Bitmap(100, 80);

            var size = ScreenShotUtil.GetScreenShotImageSize(images, eDisplayType.Main_1);

            // Two 100x80 tiles across and two down give 200x160, with 3 channels.
            Assert.Equal((200, 160, 3), (size.Width, size.Height, size.Channel));

            using (var canvas = new Bitmap(size.Width, size.Height))
            using (var tile = new Bitmap(100, 80))
            {
                using (var g = Graphics.FromImage(tile))
                    g.Clear(Color.Red);
                // Drawing at offset (100, 80) fills the bottom-right quadrant, so (150,120) is red
                // while (50,40) in the top-left stays transparent with ARGB 0.
                ScreenShotUtil.MergeImages(tile, canvas, 100, 80);
                Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(150, 120).ToArgb());
                Assert.Equal(0, canvas.GetPixel(50, 40).ToArgb());
            }
        }

        [Fact]
        public void LeftTopAndNeighboursFollowTheDisplayLayout()
        {
            var fovs = Layout(eFovUiPos.RC_11, eFovUiPos.RC_03, eFovUiPos.RC_22);

            // RC_03 is expected as the left-top FOV, so a position in a higher row wins over one
            // further down with a smaller column.
            Assert.Equal((fovs[1], eFovUiPos.RC_03), ScreenShotUtil.GetLeftTopFovInfo(fovs, eDisplayType.Main_1));
            // On Main_2, FOV 0 was given the first position, RC_00.
            Assert.Equal((fovs[0], eFovUiPos.RC_00), ScreenShotUtil.GetLeftTopFovInfo(fovs, eDisplayType.Main_2));
            // A FOV with no position for the display counts as RC_00.
            Assert.Equal((fovs[0], eFovUiPos.RC_00), ScreenShotUtil.GetLeftTopFovInfo(fovs, eDisplayType.Main_3));

            // RC_03 has nothing at RC_04, RC_13 or RC_14.
            Assert.False(ScreenShotUtil.HasRightFov(fovs[1], eFovUiPos.RC_03, fovs, eDisplayType.Main_1));
            Assert.False(ScreenShotUtil.HasBottomFov(fovs[1], eFovUiPos.RC_03, fovs, eDisplayType.Main_1));
            // RC_22 is diagonally below-right of RC_11, so it counts as both.
            Assert.True(ScreenShotUtil.HasRightFov(fovs[0], eFovUiPos.RC_11, fovs, eDisplayType.Main_1));
            Assert.True(ScreenShotUtil.HasBottomFov(fovs[0], eFovUiPos.RC_11, fovs, eDisplayType.Main_1));
            // On Main_2 the FOVs sit side by side on row 0.
            Assert.True(ScreenShotUtil.HasRightFov(fovs[0], eFovUiPos.RC_00, fovs, eDisplayType.Main_2));
            Assert.False(ScreenShotUtil.HasBottomFov(fovs[0], eFovUiPos.RC_00, fovs, eDisplayType.Main_2));
        }

        [Fact]
        public void ScreenShotSizeOfOneImageOrNone()
        {
            // Layout gives the single FOV a Main_1 position.
            var fovs = Layout(eFovUiPos.RC_00);

            // An empty image map yields null rather than a zero size.
            Assert.Null(ScreenShotUtil.GetScreenShotImageSize(new Dictionary<FovInfo, Bitmap>(), eDisplayType.Main_1));
            var size = ScreenShotUtil.GetScreenShotImageSize(new Dictionary<FovInfo, Bitmap> { [fovs[0]] = new Bitmap(64, 48) }, eDisplayType.Main_1);
            // With a single image, the size is just that image's size.
            Assert.Equal((64, 48), (size.Width, size.Height));
        }

        [Fact]
        public void ThumbnailIsFilledWithTheThemeColour()
        {
            // MAIN_THEME is global, so its old value is saved here and put back in finally.
            var theme = MainDef.MAIN_THEME;
            try
            {
                MainDef.MAIN_THEME = eMainTheme.White;
                using (var white = ThumbnailUtil.GetDefaultImage())
                    Assert.Equal(Color.LightGray.ToArgb(), white.GetPixel(49, 49).ToArgb());

                MainDef.MAIN_THEME = eMainTheme.Dark;
                using (var dark = ThumbnailUtil.GetDefaultImage())
                {
                    Assert.Equal((50, 50), (dark.Width, dark.Height));
                    // The Dark theme fills with Black, and the image is 50x50.
                    Assert.Equal(Color.Black.ToArgb(), dark.GetPixel(0, 0).ToArgb());
                }

                var size = ThumbnailUtil.GetImageSize();
                // GetImageSize reports 50x50 with 8-bit depth and 3 channels, matching the default
                // image.
                Assert.Equal((50, 50, 8, 3), (size.Width, size.Height, size.BitDepth, size.Channel));
            }
            finally
            {
                MainDef.MAIN_THEME = theme;
            }
        }
    }
}
