/*
 * Feeds images from files instead of a live grab for one FOV. It walks through a list of image
 * files and loads each with the image-processing adapter. Each image is cropped to the region
 * given by the camera's configured size and ratios and shown on an optional display.
 * SetTestImagePath resets the position and the results and must come before GetCurrentImage, which
 * returns the next image on each call.
 */
using Aurora.Api;
using System.Collections.Generic;
using System.IO;

namespace VisionCommon
{
    public class VisionImageTester : VisionImageTesterBase
    {
        #region fields
        private static Logger _Logger = new Logger(typeof(VisionImageTester).Name);

        private FovInfo _FovInfo;
        protected CameraBase _CamDev;

        private object _TestImage;
        private object _CroppedImage;
        #endregion

        #region constructors
        public VisionImageTester(FovInfo fovInfo)
        {
            this._FovInfo = fovInfo;

            CamRecipe camRecipe = VisionRecipeManager.GetCamRecipe(this._FovInfo);
            // The device is looked up by the FOV's camera ID; _CamDev is null if that device is
            // not a CameraBase.
            this._CamDev = VisionEnv.AuroraEnv.DeviceManager[camRecipe.CamId.ToString()] as CameraBase;

            this.ImagePaths = new List<string>();
            this.PatternResults = new List<PatternResult>();
        }
        #endregion

        #region methods
        /// <summary>
        /// Resets the read position and the results, then keeps a copy of the caller's list.
        /// </summary>
        public override int SetTestImagePath(List<string> imagePath)
        {
            this.ImagePaths.Clear();
            this.PatternResults.Clear();
            this.Count = 0;

            this.ImagePaths = new List<string>(imagePath);

            return 0;
        }

        public override int GetCurrentImage(ICameraDisplay cameraDisplay, ref object image)
        {
            FitAndClearImage(cameraDisplay);

            // Count advances before the file is checked, so a missing or unreadable file is still
            // consumed and the next call moves on. Count must stay below ImagePaths.Count, because
            // the list indexer throws otherwise.
            string imagePath = this.ImagePaths[this.Count++];

            FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(this._FovInfo);
            CamConfig camConfig = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovRecipe.CamRecipe.CamId.ToString()) as CamConfig;

            if (File.Exists(imagePath))
            {
                // The camera configuration used to load the image is read again on every call.
                this._TestImage = IpAdapter.Instance.IpEnvironment.LoadImage(imagePath, camConfig);

                if (this._TestImage != null)
                {
                    CropImage();
                    SetDisplayImage(cameraDisplay);

                    // image is set only on success; on failure it keeps the caller's value and
                    // -1000000 is returned.
                    image = this._CroppedImage;
                    return 0;
                }
            }

            return -1000000;
        }

        private void FitAndClearImage(ICameraDisplay cameraDisplay)
        {
            if (cameraDisplay == null)
                return;

            // With no camera device there is no image size to fit to.
            if (this._CamDev != null)
                cameraDisplay.FitImage(this._CamDev.GetImageSize());
            // Clears all measurement graphics so results from the previous image are not drawn
            // over the new one.
            cameraDisplay.ClearMeasureGraphics(eGraphicToClear.ALL);
        }

        private void CropImage()
        {
            ROI cropRoi = GetCropRoi();

            if (this._TestImage != null)
            {
                this._CroppedImage = IpAdapter.Instance.IpEnvironment.CropImage(this._TestImage, cropRoi);
            }
        }

        private ROI GetCropRoi()
        {
            ROI roi = new ROI();

            FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(this._FovInfo);
            CamConfig camConfig = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovRecipe.CamRecipe.CamId.ToString()) as CamConfig;

            // When the adapter reports height longer than width, the axes swap. Example: Width
            // 1000, Height 2000, RatioX 0.5 and RatioY 0.8 give centre (1000, 500), ROI width 1600
            // and ROI height 500.
            if (IpAdapter.Instance.IpEnvironment.IsHeightLongerThanWidth(camConfig))
            {
                roi.CenterX = camConfig.ImageSize.Height * 0.5;
                roi.CenterY = camConfig.ImageSize.Width * 0.5;
                roi.Width = (int)(camConfig.ImageSize.Height * camConfig.ImageSizeRatioY);
                roi.Height = (int)(camConfig.ImageSize.Width * camConfig.ImageSizeRatioX);
            }
            else
            {
                roi.CenterX = camConfig.ImageSize.Width * 0.5;
                roi.CenterY = camConfig.ImageSize.Height * 0.5;
                roi.Width = (int)(camConfig.ImageSize.Width * camConfig.ImageSizeRatioX);
                roi.Height = (int)(camConfig.ImageSize.Height * camConfig.ImageSizeRatioY);
            }

            return roi;
        }

        private void SetDisplayImage(ICameraDisplay cameraDisplay)
        {
            if (cameraDisplay == null)
                return;

            cameraDisplay.SetImage(this._CroppedImage);
        }
        #endregion
    }
}
