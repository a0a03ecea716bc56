/*
 * The abstract base for camera devices. Derived classes supply the connection, grab, live,
 * exposure, gain and flying-capture operations, while this class keeps the state they share. It
 * holds the live flag and two hook-completion flags, each behind its own lock. It also holds the
 * flying-capture buffers that derived classes fill and callers read through GetFlyingImage and
 * GetFlyingImages. CheckImageBufferRotationChanged and GetCropRoi both read CamConfig: the first
 * announces size-ratio or rotation changes through the event publisher, and the second computes
 * the centred crop region.
 */
using Aurora.Api;
using Aurora.Api.DataType;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace VisionCommon
{
    public abstract class CameraBase : Device
    {
        protected Logger LOG { get; set; }
        protected CamConfig CamConfig { get; set; }

        protected TactTimeChecker TactTimeChecker { get; set; }

        /// <summary>
        /// These hold the last ratio and rotation seen by CheckImageBufferRotationChanged. The
        /// ratios start at 1 and the rotation at the enum's default, so the first check publishes
        /// if the configuration differs from these.
        /// </summary>
        protected eImageRotation OldRotationType { get; set; }
        protected double OldRatioX { get; set; } = 1;
        protected double OldRatioY { get; set; } = 1;

        /// <summary>
        /// Separate lock objects let the live flag and the two hook flags be read and set without
        /// blocking one another.
        /// </summary>
        protected readonly object LockThis = new object();
        protected readonly object LockThis_Hook = new object();
        protected readonly object LockThis_Hook_ExtTrig = new object();
        protected readonly object _LiveLock = new object();

        private bool _isLiveOn;
        private bool _HookCompletedByExtTrig;
        private bool _HookCompleted;

        /// <summary>
        /// Derived classes fill this during flying capture; GetFlyingImage and GetFlyingImages
        /// return null while it is null.
        /// </summary>
        protected object[] _ProcImages;
        protected object _ParentImage;

        /// <summary>
        /// IsFlyingRunning and GetCurrentFlyingIdx read these without taking a lock.
        /// </summary>
        protected bool _IsFlyingRunning;
        protected int _FlyingIdx;

        protected CameraBase(string deviceId)
        {
            this.Type = DeviceType.Camera;
            this.DeviceId = deviceId;

            // The as cast yields null if the default configuration is not a CamConfig.
            this.CamConfig = CamConfig.GetDefaultConfig() as CamConfig;
        }

        public abstract bool IsConnected();

        public abstract object CloneImageBuffer();

        public abstract ICameraDisplay GetDisplay();
        public abstract void SetDisplay(ICameraDisplay cameraDisplay);

        public abstract object GetImageFromDisplay(ICameraDisplay cameraDisplay);

        public abstract int GetGain();
        public abstract int SetGain(int gain);

        public abstract double GetExposure();
        public abstract double GetMinExposure();
        public abstract double GetMaxExposure();
        public abstract int SetExposure(double exposureTime_ms);

        public abstract int ResetFlipAndRotation(FlipAndRotation flipAndRotation);

        public abstract ImageSize GetImageSize();
        public abstract int GetGrabImageFromBuffer(ICameraDisplay cameraDisplay, ref object image);
        public abstract int GrabSync(ICameraDisplay cameraDisplay, ref object image);

        public abstract void StartLive(ICameraDisplay cameraDisplay);
        public abstract void StopLive();

        public abstract int VerifyChildImage(ICameraDisplay cameraDisplay, ref object image);

        public abstract int StartFlying(FovInfo fovInfo, object param = null);
        public abstract int StopFlying(object param = null);

        protected void CheckImageBufferRotationChanged()
        {
            // UPDATE_GRAB_IMAGE_BUFFER is published only when a ratio or the rotation differs from
            // the cached value. The new values are then cached, so repeated calls with an
            // unchanged configuration publish nothing.
            if (OldRatioX != this.CamConfig.ImageSizeRatioX || OldRatioY != this.CamConfig.ImageSizeRatioY || OldRotationType != this.CamConfig.FlipAndRotation.ImageRotation)
            {
                OldRatioX = this.CamConfig.ImageSizeRatioX;
                OldRatioY = this.CamConfig.ImageSizeRatioY;
                OldRotationType = this.CamConfig.FlipAndRotation.ImageRotation;

                VisionEnv.AuroraEnv.EventPublisher.Publish(
                    new EventMessage(DeviceId, VisionEventId.UPDATE_GRAB_IMAGE_BUFFER, null));
            }
        }

        public ROI GetCropRoi()
        {
            ROI roi = new ROI();

            // When the image is taller than wide, the width and height roles swap: the centre
            // becomes (Height/2, Width/2), and RatioY scales Height into the ROI width. Example
            // without the swap: Width 2000, Height 1000, RatioX 0.5 and RatioY 0.8 give centre
            // (1000, 500), ROI width 1000 and ROI height 800. The casts truncate fractions.
            if (IpAdapter.Instance.IpEnvironment.IsHeightLongerThanWidth(this.CamConfig))
            {
                roi.CenterX = this.CamConfig.ImageSize.Height * 0.5;
                roi.CenterY = this.CamConfig.ImageSize.Width * 0.5;
                roi.Width = (int)(this.CamConfig.ImageSize.Height * this.CamConfig.ImageSizeRatioY);
                roi.Height = (int)(this.CamConfig.ImageSize.Width * this.CamConfig.ImageSizeRatioX);
            }
            else
            {
                roi.CenterX = this.CamConfig.ImageSize.Width * 0.5;
                roi.CenterY = this.CamConfig.ImageSize.Height * 0.5;
                roi.Width = (int)(this.CamConfig.ImageSize.Width * this.CamConfig.ImageSizeRatioX);
                roi.Height = (int)(this.CamConfig.ImageSize.Height * this.CamConfig.ImageSizeRatioY);
            }

            return roi;
        }

        public void SetHookCompletedByExtTrig(bool hookCompletedByExtTrig)
        {
            lock (LockThis_Hook_ExtTrig)
            {
                this._HookCompletedByExtTrig = hookCompletedByExtTrig;
            }
        }

        public bool IsHookCompletedByExtTrig()
        {
            lock (LockThis_Hook_ExtTrig)
            {
                return this._HookCompletedByExtTrig;
            }
        }

        public void SetHookCompleted(bool hookCompleted)
        {
            lock (LockThis_Hook)
            {
                this._HookCompleted = hookCompleted;
            }
        }

        public bool IsHookCompleted()
        {
            lock (LockThis_Hook)
            {
                return this._HookCompleted;
            }
        }

        public bool IsLiveOn()
        {
            lock (_LiveLock)
            {
                return _isLiveOn;
            }
        }

        protected void LiveOn()
        {
            lock (_LiveLock)
            {
                _isLiveOn = true;
            }
        }

        protected void LiveOff()
        {
            lock (_LiveLock)
            {
                _isLiveOn = false;
            }
        }

        public bool IsFlyingRunning()
        {
            return this._IsFlyingRunning;
        }

        public int GetCurrentFlyingIdx()
        {
            return this._FlyingIdx;
        }

        public object GetFlyingImage(int flyingIdx)
        {
            try
            {
                // A too-large index is logged and gives null. A negative index or a null buffer
                // throws, which the catch logs, and that also gives null.
                if (this._ProcImages.Length > flyingIdx)
                {
                    return this._ProcImages[flyingIdx];
                }
                else
                {
                    LOG.FuncE("flyingIdx exceeds _ProcImages array bounds.");
                }
            }
            catch (Exception ex)
            {
                LOG.FuncE(ex.Message);
            }

            return null;
        }

        public object[] GetFlyingImages()
        {
            try
            {
                // The references are copied into a new array, so replacing entries in the result
                // does not touch _ProcImages. The image objects themselves are still the same
                // ones.
                var images = new object[this._ProcImages.Length];
                for (int i=0; i< this._ProcImages.Length; i++)
                {
                    images[i] = this._ProcImages[i];
                }
                return images;
            }
            catch (Exception ex)
            {
                LOG.FuncE(ex.Message);
            }

            return null;
        }

        public object GetParentImage()
        {
            return this._ParentImage;
        }
    }
}
