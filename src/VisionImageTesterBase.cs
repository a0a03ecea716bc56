using System.Collections.Generic;

namespace VisionCommon
{
    /// <summary>
    /// Feeds test image files, one a call, in place of a camera grab.
    /// </summary>
    public abstract class VisionImageTesterBase
    {
        public List<string> ImagePaths { get; set; }
        public List<PatternResult> PatternResults { get; set; }
        /// <summary>
        /// Index of the next image in ImagePaths.
        /// </summary>
        public int Count { get; set; }

        public abstract int SetTestImagePath(List<string> imagePath);
        public abstract int GetCurrentImage(ICameraDisplay cameraDisplay, ref object image);
    }
}
