using System.Runtime.InteropServices;

namespace VisionCommon
{
    /// <summary>
    /// A point passed by value to and from the native VisionCore library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PointData
    {
        public double X;
        public double Y;
    }
}
