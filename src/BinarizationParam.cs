/*
 * Holds the on/off switch, the foreground color and a low/high threshold pair for binarization.
 * Cloning runs through the explicit ICloneable.Clone, which builds a fresh instance and fills it
 * field by field with CopyTo.
 */
using Aurora.Api.DataType;
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class BinarizationParam : ICloneCopy<BinarizationParam>
    {
        public eForegroundColor ForegroundColor { get; set; } = eForegroundColor.White;
        public bool Enabled { get; set; }
        public int ThresholdLow { get; set; } = 50;
        public int ThresholdHigh { get; set; } = 150;

        /// <summary>
        /// Casts the result of the explicit interface Clone below, so both clone entry points share
        /// the same CopyTo logic.
        /// </summary>
        public BinarizationParam Clone()
        {
            return (this as ICloneable).Clone() as BinarizationParam;
        }

        public void CopyTo(BinarizationParam target)
        {
            target.Enabled = Enabled;
            target.ForegroundColor = ForegroundColor;
            target.ThresholdHigh = ThresholdHigh;
            target.ThresholdLow = ThresholdLow;
        }

        object ICloneable.Clone()
        {
            var clone = new BinarizationParam();
            this.CopyTo(clone);
            return clone;
        }
    }
}
