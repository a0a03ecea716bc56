using System;
using Aurora.Api;
using Aurora.Api.DataType;

namespace VisionCommon
{
    /// <summary>
    /// Binds an agent to one FOV and re-resolves its camera device and config from the current
    /// recipe whenever a recipe update event passes the filter.
    /// </summary>
    public abstract class CameraAgentBase
    {
        protected FovInfo _FovInfo;
        protected CameraBase _CamDev;
        protected CamConfig _CamConfig;
        /// <summary>
        /// UpdateRecipe runs before subscribing, so fields are filled even if no event ever fires.
        /// </summary>
        public CameraAgentBase(FovInfo fovInfo)
        {
            _FovInfo = fovInfo;
            UpdateRecipe();
            SetObservable();
        }

        protected void SetObservable()
        {
            // The subscription is never disposed, so the agent stays referenced by the event
            // stream and keeps reacting for the process lifetime.
            VisionEventId.GetRecipeUpdateObservable()
                .Subscribe(_ =>
                {
                    UpdateRecipe();
                });
        }

        protected void UpdateRecipe()
        {
            // If the FOV is no longer in the recipe, the previous device and config are left
            // unchanged until it comes back.
            var fovInfo = VisionRecipeManager.GetFovInfo(_FovInfo);
            if (fovInfo == null)
            {
                return;
            }
            _FovInfo = fovInfo;
            var camRecipe = VisionRecipeManager.GetCamRecipe(_FovInfo);
            // Device and config are looked up by the camera id's string form. The as-casts give
            // null when the id is unknown or of another type.
            _CamDev = VisionEnv.AuroraEnv.DeviceManager[camRecipe.CamId.ToString()] as CameraBase;
            _CamConfig = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(camRecipe.CamId.ToString()) as CamConfig;
        }

        #region 내부 Abstract 변수
        #endregion 내부 Abstract 변수

        #region 내부 변수

        #endregion 내부 변수

        #region Public Abstract 함수
        /// <summary>
        /// 카메라 버퍼 이미지 받아오기.
        /// </summary>
        /// <param name="cameraDisplay"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public abstract int GetGrabImageFromBuffer(ICameraDisplay cameraDisplay, ref object image);
        /// <summary>
        /// 카메라로 부터 동기식 Grab 하기.
        /// </summary>
        /// <param name="cameraDisplay"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public abstract int GrabSync(ICameraDisplay cameraDisplay, ref object image);
        /// <summary>
        /// 카메라 Live Start
        /// </summary>
        /// <param name="cameraDisplay"></param>
        public abstract void StartLive(ICameraDisplay cameraDisplay);
        /// <summary>
        /// 카메라 Live Stop
        /// </summary>
        public abstract void StopLive();
        /// <summary>
        /// Live 동작 설정
        /// </summary>
        /// <returns>true : Live제어, false : Live제어Ignore</returns>
        public abstract bool IsLiveRunning();
        /// <summary>
        /// Grab 시점의 이미지와 카메라 이미지가 달라질 수 있어 Grab시점의 이미지 사이즈 얻기.
        /// </summary>
        /// <returns></returns>
        public abstract ImageSize GetImageSize();
        /// <summary>
        /// Image 복제 
        /// </summary>
        /// <returns></returns>
        public abstract object CloneImageBuffer();
        /// <summary>
        /// 카메라 Exposure 설정값 얻기.
        /// </summary>
        /// <returns></returns>
        public abstract double GetExposure();
        /// <summary>
        /// 카메라 Exposure 설정하기.
        /// </summary>
        /// <param name="exposureTime_ms"></param>
        /// <returns></returns>
        public abstract int SetExposure(double exposureTime_ms);
        /// <summary>
        /// 카메라 좌우,상하 반전 설정하기.
        /// </summary>
        /// <param name="flipAndRotation"></param>
        /// <returns></returns>
        public abstract int ResetFlipAndRotation(FlipAndRotation flipAndRotation);
        /// <summary>
        /// Laser 설정을 위한 활성화
        /// </summary>
        /// <returns></returns>
        public abstract int Activate();
        /// <summary>
        /// Laser 설정을 위한 비활성화
        /// </summary>
        /// <returns></returns>
        public abstract int Deactivate();
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        public abstract int StartFlying(FovInfo fovInfo, object param = null);
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        public abstract int StopFlying(object param = null);
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        /// <returns></returns>
        public abstract bool IsFlyingRunning();
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        /// <returns></returns>
        public abstract int GetCurrentFlyingIdx();
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        /// <returns></returns>
        public abstract object GetFlyingImage(int flyingIdx);
        /// <summary>
        /// Flying : 현재 미사용 기능
        /// </summary>
        /// <returns></returns>
        public abstract object[] GetFlyingImages();
        /// <summary>
        /// Returns the full grab that child images are cropped from.
        /// </summary>
        public abstract object GetParentImage();
        public abstract int VerifyChildImage(ICameraDisplay cameraDisplay, ref object image);
        #endregion Public Abstract 함수

        #region Public 함수
        public CameraBase GetDevice()
        {
            return this._CamDev;
        }
        #endregion Public 함수

        #region 내부 이벤트 함수
        #endregion 내부 이벤트 함수
        #region 내부 함수
        #endregion 내부 함수

    }
}
