/*
 * Bundles the filtering, binarization and morphology settings and answers which stages are active.
 * Cloning copies each child through its own Clone.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class PreProcessingParam : ICloneCopy<PreProcessingParam>
    {
        public FilteringParam FilParam { get; set; } = new FilteringParam();
        public BinarizationParam BinParam { get; set; } = new BinarizationParam();
        public MorphologyParam MorphParam { get; set; } = new MorphologyParam();

        public bool Enabled()
        {
            // Morphology alone does not enable preprocessing; only filtering or binarization does.
            return this.FilteringEnabled() || this.BinaryEnabled();
        }

        public bool FilteringEnabled()
        {
            return this.FilParam.Enabled;
        }

        public bool BinaryEnabled()
        {
            return this.BinParam.Enabled;
        }

        public bool MorphEnabled()
        {
            // Morphology counts as enabled only when binarization is enabled too, so Morph on with
            // Bin off gives false.
            return this.BinParam.Enabled && this.MorphParam.Enabled;
        }

        public PreProcessingParam Clone()
        {
            return (this as ICloneable).Clone() as PreProcessingParam;
        }

        object ICloneable.Clone()
        {
            var clone = new PreProcessingParam();
            this.CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// Children are replaced with fresh clones, so the target shares no parameter objects with
        /// this instance.
        /// </summary>
        public void CopyTo(PreProcessingParam target)
        {
            target.FilParam = this.FilParam.Clone();
            target.BinParam = this.BinParam.Clone();
            target.MorphParam = this.MorphParam.Clone();
        }
    }
}
