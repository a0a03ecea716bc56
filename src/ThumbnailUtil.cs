/*
 * Supplies the thumbnail size, 50 by 50 unless the static fields are changed, described as 8-bit
 * with 3 channels. It also builds a plain placeholder bitmap in a theme-dependent color.
 */
using Aurora.Api.DataType;

namespace VisionCommon
{
    public static class ThumbnailUtil
    {
        public static int ImageWidth = 50;
        public static int ImageHeight = 50;

        public static ImageSize GetImageSize()
        {
            return new ImageSize()
            {
                Width = ImageWidth,
                Height = ImageHeight,
                BitDepth = 8,
                Channel = 3
            };
        }

        public static System.Drawing.Bitmap GetDefaultImage()
        {
            System.Drawing.Bitmap thumb = new System.Drawing.Bitmap(ImageWidth, ImageHeight);

            var color = System.Drawing.Color.Black;
            // Black by default, light gray only when the main theme is White. The Graphics object
            // is disposed, but the returned bitmap belongs to the caller.
            if (VisionEnv.GetMainTheme() == Aurora.View.eMainTheme.White)
                color = System.Drawing.Color.LightGray;

            using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(thumb))
            {
                gfx.Clear(color);
            }
            return thumb;
        }
    }
}
