/*
 * Returns a new default-constructed Position for every position type.
 */
using Aurora.Api.Devices;

namespace VisionCommon
{
    public class DefaultPositionAdapter : IPositionAdapter
    {
        public Position GetPosition(ePositionType positionType)
        {
            return new Position();
        }
    }
}
