
/*
 * Base for image tools that keeps its own clone of the camera configuration and a tact-time
 * checker named after the camera id. Flip, rotation and aspect queries are answered by the shared
 * IpAdapter environment using that private clone.
 */
namespace VisionCommon
{
    public abstract class ImgToolBase
    {
        protected CamConfig CamConfig;
        protected TactTimeChecker TactTimeChecker { get; set; }

        public ImgToolBase(eCamId camId, CamConfig camConfig)
        {
            // The Is...Enabled queries below read this clone, and ResetFlipAndRotation updates it
            // in place.
            this.CamConfig = camConfig.Clone();
            this.TactTimeChecker = new TactTimeChecker(camId.ToString());
        }

        public void ResetFlipAndRotation(FlipAndRotation flipAndRotation)
        {
            CamConfig.FlipAndRotation.ImageFlip = flipAndRotation.ImageFlip;
            CamConfig.FlipAndRotation.ImageRotation = flipAndRotation.ImageRotation;
            CamConfig.FlipAndRotation.ImageRotationOffset = flipAndRotation.ImageRotationOffset;
        }

        public bool IsFlipEnabled()
        {
            return IpAdapter.Instance.IpEnvironment.IsFlipEnabled(CamConfig);
        }

        public bool IsRotationEnabled()
        {
            return IpAdapter.Instance.IpEnvironment.IsRotationEnabled(CamConfig);
        }
        public bool IsHeightLongerThanWidth()
        {
            return IpAdapter.Instance.IpEnvironment.IsHeightLongerThanWidth(CamConfig);
        }
    }
}
