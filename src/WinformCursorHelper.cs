/*
 * Produces a WinForms cursor showing a filled, outlined rectangle drawn with WPF brushes. The
 * rectangle is rendered to a WPF bitmap and encoded as PNG in memory. It is then decoded into a
 * GDI+ Bitmap, whose icon handle backs the cursor.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Cursor = System.Windows.Forms.Cursor;
using Brush = System.Windows.Media.Brush;
using Pen = System.Windows.Media.Pen;
using Size = System.Windows.Size;

namespace VisionCommon
{
    public static class WinformCursorHelper
    {
        public static Cursor CreateRectCursor(Brush brush, Pen pen, Size size)
        {
            // The HICON from GetHicon stays with the cursor and is not released here.
            using (Bitmap bitmap = CreateRectBitmap(brush, pen, size))
                return new Cursor(bitmap.GetHicon());
        }

        /// <summary>
        /// The rectangle covers the whole bitmap from (0, 0), so half of the pen's stroke falls
        /// outside and is clipped.
        /// </summary>
        public static Bitmap CreateRectBitmap(Brush brush, Pen pen, Size size)
        {
            Bitmap bitmap;
            DrawingVisual drawingVisual = new DrawingVisual();
            System.Windows.Media.Imaging.RenderTargetBitmap renderTargetBitmap;

            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                dc.DrawRectangle(brush, pen, new Rect(0, 0, size.Width, size.Height));
                dc.Close();
            }

            // Width and height are truncated to int. At 96 dpi one device-independent unit equals
            // one pixel, and Pbgra32 keeps alpha for transparent areas.
            renderTargetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)size.Width, (int)size.Height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            renderTargetBitmap.Render(drawingVisual);

            using (MemoryStream outStream = new MemoryStream())
            {
                // PNG is the bridge between WPF's BitmapSource and GDI+'s Bitmap and preserves the
                // alpha channel across the conversion.
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
                encoder.Save(outStream);
                // GDI+ needs the stream kept alive for a Bitmap read from it, so a copy that does
                // not depend on the stream is returned.
                using (Bitmap decoded = new Bitmap(outStream))
                    bitmap = new Bitmap(decoded);
            }
            return bitmap;
        }
    }
}
