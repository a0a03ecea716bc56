/*
 * Alarm handler that registers and raises nothing; every call returns 0 whatever code it is given.
 */
namespace VisionCommon
{
    public class DefaultVisionAlarm : IVisionAlarm
    {
        public int RegisterAlarm()
        {
            return 0;
        }

        public int SetAlarm(eVisionAlarmCode visionAlarmCode)
        {
            return 0;
        }

        public int SetAlarm(int equipAlarmCode)
        {
            return 0;
        }
    }
}
