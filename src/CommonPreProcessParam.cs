/*
 * Carries one display flag. The typed Clone goes through the explicit ICloneable.Clone, which
 * builds a new instance and fills it through CopyTo, so a new property needs only a line in
 * CopyTo.
 */
using System;

namespace VisionCommon
{
    public class CommonPreProcessParam : ICloneCopy<CommonPreProcessParam>
    {
        public bool IsOverlayToCameraDisplay { get; set; } = true;

        public CommonPreProcessParam Clone()
        {
            return (this as ICloneable).Clone() as CommonPreProcessParam;
        }

        public void CopyTo(CommonPreProcessParam target)
        {
            target.IsOverlayToCameraDisplay = IsOverlayToCameraDisplay;
        }

        object ICloneable.Clone()
        {
            var clone = new CommonPreProcessParam();
            CopyTo(clone);
            return clone;
        }
    }
}
