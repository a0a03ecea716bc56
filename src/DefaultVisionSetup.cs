/*
 * Vision setup whose SaveBestPos discards the position it receives.
 */
namespace VisionCommon
{
    public class DefaultVisionSetup : IVisionSetup
    {
        public void SaveBestPos(double pos)
        {
        }
    }
}
