/*
 * Holds an on/off switch, an image name and a size for masking. Clone is built on CopyTo through
 * the explicit ICloneable.Clone, so each new property must also be copied in CopyTo, or clones
 * will keep its default value.
 */
using System;

namespace VisionCommon
{
    public class CustomizeMaskParam : ICloneCopy<CustomizeMaskParam>
    {
        public bool Enabled { get; set; } = false;
        public string MaskingImageName { get; set; } = "";
        public int MaskingImageSize { get; set; } = 0;

        public CustomizeMaskParam Clone()
        {
            return (this as ICloneable).Clone() as CustomizeMaskParam;
        }

        public void CopyTo(CustomizeMaskParam target)
        {
            target.Enabled = Enabled;
            target.MaskingImageName = MaskingImageName;
            target.MaskingImageSize = MaskingImageSize;
        }

        object ICloneable.Clone()
        {
            var clone = new CustomizeMaskParam();
            CopyTo(clone);
            return clone;
        }
    }
}
