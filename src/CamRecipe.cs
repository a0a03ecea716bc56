/*
 * Records which camera a recipe uses, and maps a device id string onto the camera enum by the enum
 * member's name.
 */
using System;

namespace VisionCommon
{
    public class CamRecipe : ICloneable
    {
        public eCamId CamId { get; set; }

        /// <summary>
        /// Matching compares the exact, case-sensitive enum name, so an unknown or null id falls
        /// through to eCamId.None.
        /// </summary>
        public static eCamId GetCamIdFromDevId(string deviceId)
        {
            var ids = Enum.GetValues(typeof(eCamId));
            foreach (eCamId id in ids)
            {
                if (id.ToString().Equals(deviceId))
                {
                    return id;
                }
            }
            return eCamId.None;
        }

        public object Clone()
        {
            return new CamRecipe()
            {
                CamId = this.CamId,
            };
        }
    }
}
