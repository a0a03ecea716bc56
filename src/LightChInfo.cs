/*
 * Plain holder for one light channel's settings, filled through the constructor. ChLevelRange is
 * stored as text, and nothing here checks ChLevel against it.
 */
using Aurora.Api.Devices;

namespace VisionCommon
{
    public class LightChInfo
    {
        public string ChName { get; set; }
        public int ChNum { get; set; }
        public bool ChOnOff { get; set; }
        public int ChLevel { get; set; }
        public string ChLevelRange { get; set; }
        public LightColorType ChColor { get; set; }
        public LightChInfo(string chName, int chNum, bool chOnOff, int chLevel, string chLevelRange, LightColorType chColor)
        {
            ChName = chName;
            ChNum = chNum;
            ChOnOff = chOnOff;
            ChLevel = chLevel;
            ChLevelRange = chLevelRange;
            ChColor = chColor;
        }
    }
}
