/*
 * Computes screen positions a fraction of the way across a WPF window from its left or top edge,
 * in device-independent units. For example, Left 100, Width 800 and ratio 0.5 give 500.
 */
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Interop;

using System.Windows.Forms;
using PropertyTools.DataAnnotations;
using System.Windows.Controls;

namespace VisionCommon
{
    public class WindowUtil
    {
        /// <summary>
        /// Uses the application's main window, so Application.Current and its MainWindow must both
        /// be set.
        /// </summary>
        public static double GetLeftWithRatioOnMainWindow(double ratio)
        {
            return GetLeftWithRatio(System.Windows.Application.Current.MainWindow, ratio);
        }

        public static double GetLeftWithRatio(Window window, double ratio)
        {
            return window.Left + (window.Width * ratio);
        }

        public static double GetTopWithRatioOnMainWindow(double ratio)
        {
            return GetTopWithRatio(System.Windows.Application.Current.MainWindow, ratio);
        }

        public static double GetTopWithRatio(Window window, double ratio)
        {
            return window.Top + (window.Height * ratio);
        }
    }
}
