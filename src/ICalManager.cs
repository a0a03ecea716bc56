using Aurora.Api.DataType;

namespace VisionCommon
{
    /// <summary>
    /// Calibration between image and static space, plugged into CalAdapter by the caller.
    /// </summary>
    public interface ICalManager
    {
        object GetCalibrator(FovInfo fovInfo);
        StaticPoint TransformToCalibratedSpace(FovInfo fovInfo, ImagePoint imagePoint, ImageSize imageSize);
        ImagePoint TransformToImagePoint(FovInfo fovInfo, StaticPoint staticPoint, ImageSize imageSize);
    }
}
