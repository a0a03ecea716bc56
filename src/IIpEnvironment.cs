/*
 * Image operations that the vision engine supplies to IpAdapter. Images cross this boundary only
 * as object, so the engine's own image type never appears here. Callers hand back the objects they
 * got from LoadImage or CropImage.
 */
using Aurora.Api.DataType;
using System.Collections.Generic;
using System.Windows;

namespace VisionCommon
{
    /// <summary>
    /// Image-processing environment that the vision engine plugs into IpAdapter.
    /// </summary>
    public interface IIpEnvironment
    {
        void ClearImage(object image);
        int FreeImage(object image);
        int SaveImage(string filePath, object image);
        object LoadImage(string filePath);
        /// <summary>
        /// An overload that also takes the camera's config when loading from a file.
        /// </summary>
        object LoadImage(string filePath, CamConfig camConfig);
        object CropImage(object image, ROI cropRoi);
        ImageSize GetImageSize(object image);
        ImagePoint GetImageCenter(object image);
        bool ImageSizeEquals(ImageSize imageSize1, ImageSize imageSize2);
        /// <summary>
        /// One overload takes a WPF Rect and the other the library's ROI for the same sharpness
        /// query.
        /// </summary>
        int GetSharpnessWithCropRoi(object image, Rect cropRoi);
        int GetSharpnessWithCropRoi(object image, ROI cropRoi);
        /// <summary>
        /// The image defaults to null when the caller does not pass one.
        /// </summary>
        int SaveScreenShot(string filePath, List<FovInfo> fovInfos, eDisplayType displayType, object image = null);
        bool IsFlipEnabled(CamConfig camConfig);
        bool IsRotationEnabled(CamConfig camConfig);
        bool IsHeightLongerThanWidth(CamConfig camConfig);
    }
}
