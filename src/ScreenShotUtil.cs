/*
 * Helpers for composing one screenshot from per-FOV overlay bitmaps laid out on a UI grid. The
 * left-top FOV is found by the lowest eFovUiPos. Its row and column are then compared with the
 * others to decide whether the canvas extends right and down, and MergeImages draws each bitmap
 * onto the canvas at an offset.
 */
using Aurora.Api.DataType;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace VisionCommon
{
    public class ScreenShotUtil
    {
        /// <summary>
        /// fovInfos must hold at least one entry, because index 0 seeds the search before any
        /// check.
        /// </summary>
        public static (FovInfo, eFovUiPos) GetLeftTopFovInfo(List<FovInfo> fovInfos, eDisplayType displayType)
        {
            eFovUiPos minUiPos = VisionRecipeManager.GetFovUiPos(VisionRecipeManager.GetFovRecipe(fovInfos[0]), displayType);
            var minFovInfo = fovInfos[0];
            for (int i = 1; i < fovInfos.Count; i++)
            {
                eFovUiPos curUiPos = VisionRecipeManager.GetFovUiPos(VisionRecipeManager.GetFovRecipe(fovInfos[i]), displayType);
                // Enum values are compared by their underlying number, and strict < keeps the
                // earlier FOV when two share a position.
                if (curUiPos < minUiPos)
                {
                    minUiPos = curUiPos;
                    minFovInfo = fovInfos[i];
                }
            }
            return (minFovInfo, minUiPos);
        }

        /// <summary>
        /// Also true for a FOV one row down and one column right, so a diagonal neighbour alone
        /// widens the canvas.
        /// </summary>
        public static bool HasRightFov(FovInfo ltFovInfo, eFovUiPos ltFovUiPos, List<FovInfo> fovInfos, eDisplayType displayType)
        {
            (int ltFovUiRow, int ltFovUiCol) = FovRecipe.GetFovUiPosRowCol(ltFovUiPos);

            foreach (var fovInfo in fovInfos)
            {
                // Skips the left-top entry itself, compared with ==.
                if (ltFovInfo == fovInfo)
                    continue;

                eFovUiPos curFovUiPos = VisionRecipeManager.GetFovUiPos(VisionRecipeManager.GetFovRecipe(fovInfo), displayType);
                (int curFovUiRow, int curFovUiCol) = FovRecipe.GetFovUiPosRowCol(curFovUiPos);

                if (ltFovUiRow == curFovUiRow && (ltFovUiCol + 1) == curFovUiCol)
                    return true;
                else if ((ltFovUiRow + 1) == curFovUiRow && (ltFovUiCol + 1) == curFovUiCol)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors HasRightFov. Same column one row down, or the diagonal cell, counts as a bottom
        /// neighbour.
        /// </summary>
        public static bool HasBottomFov(FovInfo ltFovInfo, eFovUiPos ltFovUiPos, List<FovInfo> fovInfos, eDisplayType displayType)
        {
            (int ltFovUiRow, int ltFovUiCol) = FovRecipe.GetFovUiPosRowCol(ltFovUiPos);

            foreach (var fovInfo in fovInfos)
            {
                if (ltFovInfo == fovInfo)
                    continue;

                eFovUiPos curFovUiPos = VisionRecipeManager.GetFovUiPos(VisionRecipeManager.GetFovRecipe(fovInfo), displayType);
                (int curFovUiRow, int curFovUiCol) = FovRecipe.GetFovUiPosRowCol(curFovUiPos);

                if ((ltFovUiRow + 1) == curFovUiRow && ltFovUiCol == curFovUiCol)
                    return true;
                else if ((ltFovUiRow + 1) == curFovUiRow && (ltFovUiCol + 1) == curFovUiCol)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Draws src onto dst in place at src's own size. Pixels falling outside dst are clipped.
        /// GDI+ cannot create a Graphics for an indexed-format dst.
        /// </summary>
        public static void MergeImages(Bitmap src, Bitmap dst, int destOffsetX, int destOffsetY)
        {
            using (Graphics g = Graphics.FromImage(dst))
            {
                g.DrawImage(src, destOffsetX, destOffsetY, src.Width, src.Height);
            }
        }

        /// <summary>
        /// Returns null for an empty dictionary. Otherwise the canvas size comes only from the
        /// left-top bitmap, at most doubled in each direction, so all bitmaps are expected to share
        /// that size in a 2 × 2 layout at most.
        /// </summary>
        public static ImageSize GetScreenShotImageSize(Dictionary<FovInfo, Bitmap> overlayImages, eDisplayType displayType)
        {
            if (overlayImages.Count <= 0)
            {
                return null;
            }
            (FovInfo ltFovInfo, eFovUiPos ltFovUiPos) = GetLeftTopFovInfo(overlayImages.Keys.ToList(), displayType);
            if (ltFovInfo == null)
                return null;

            ImageSize imageSize = new ImageSize();
            imageSize.Width = overlayImages[ltFovInfo].Width;
            imageSize.Height = overlayImages[ltFovInfo].Height;
            // Fixed at three channels regardless of the source bitmaps. BitDepth keeps whatever
            // ImageSize's default is.
            imageSize.Channel = 3;
            // For example, a 1000 × 800 left-top bitmap with only a right neighbour gives 2000 ×
            // 800, and with a diagonal neighbour gives 2000 × 1600.
            if (ScreenShotUtil.HasRightFov(ltFovInfo, ltFovUiPos, overlayImages.Keys.ToList(), displayType))
            {
                imageSize.Width = imageSize.Width * 2;
            }
            if (ScreenShotUtil.HasBottomFov(ltFovInfo, ltFovUiPos, overlayImages.Keys.ToList(), displayType))
            {
                imageSize.Height = imageSize.Height * 2;
            }

            return imageSize;
        }
    }
}
