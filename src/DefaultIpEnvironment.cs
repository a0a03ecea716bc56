/*
 * IIpEnvironment in which every member ignores its arguments and does no image work. Save, free
 * and sharpness calls return 0. The load and crop methods return a boxed int 0, not an image
 * object. Size and center come back as default-constructed values. ImageSizeEquals reports every
 * pair as equal, and the flip, rotation and orientation checks all report false. Code using it
 * sees success codes but gets no real images.
 */
using Aurora.Api.DataType;
using System.Collections.Generic;
using System.Windows;

namespace VisionCommon
{
    public class DefaultIpEnvironment : IIpEnvironment
    {
        public void ClearImage(object image)
        {

        }

        public int FreeImage(object image)
        {
            return 0;
        }

        public int SaveImage(string filePath, object image)
        {
            return 0;
        }

        public object LoadImage(string filePath)
        {
            return 0;
        }

        public object LoadImage(string filePath, CamConfig camConfig)
        {
            return 0;
        }

        public object CropImage(object image, ROI cropRoi)
        {
            return 0;
        }
        
        public ImageSize GetImageSize(object image)
        {
            return new ImageSize();
        }

        public ImagePoint GetImageCenter(object image)
        {
            return new ImagePoint();
        }

        public bool ImageSizeEquals(ImageSize imageSize1, ImageSize imageSize2)
        {
            return true;
        }

        public int GetSharpnessWithCropRoi(object image, Rect cropRoi)
        {
            return 0;
        }

        public int GetSharpnessWithCropRoi(object image, ROI cropRoi)
        {
            return 0;
        }

        public int SaveScreenShot(string filePath, List<FovInfo> fovInfos, eDisplayType displayType, object image = null)
        {
            return 0;
        }

        public bool IsFlipEnabled(CamConfig camConfig)
        {
            return false;
        }

        public bool IsRotationEnabled(CamConfig camConfig)
        {
            return false;
        }

        public bool IsHeightLongerThanWidth(CamConfig camConfig)
        {
            return false;
        }
    }
}
