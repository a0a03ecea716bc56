/*
 * Alignment outcome, where None is the zero default and OK and NG follow.
 */
namespace VisionCommon.Agent
{
    public enum AlignStatus
    {
        None = 0,
        OK,
        NG,
    }
}
