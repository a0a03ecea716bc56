/*
 * Tells whether a display type is one of the five main displays, Main_1 to Main_5; every other
 * eDisplayType value gives false, and CameraViewManager uses this to limit grouping and visibility
 * changes.
 */
namespace VisionCommon
{
    public class CamCommon
    {
        public static bool IsMainType(eDisplayType displayType)
        {
            if (displayType == eDisplayType.Main_1 ||
                displayType == eDisplayType.Main_2 ||
                displayType == eDisplayType.Main_3 ||
                displayType == eDisplayType.Main_4 ||
                displayType == eDisplayType.Main_5)
            {
                return true;
            }
            return false;
        }
    }
}
