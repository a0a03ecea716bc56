/*
 * Holds the morphology settings: an enable flag, a list of operation types and a list of repeat
 * counts. Clone goes through the explicit ICloneable.Clone, which creates an empty instance and
 * copies into it with CopyTo. IsAllZero tells whether the counts sum to zero, which is also true
 * for an empty list.
 */
using Aurora.Api.DataType;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VisionCommon
{
    public class MorphologyParam : ICloneCopy<MorphologyParam>
    {
        public bool Enabled { get; set; }
        public List<eMorphologyType> Types { get; set; } = new List<eMorphologyType>();
        public List<int> RepeatCounts { get; set; } = new List<int>();

        public MorphologyParam Clone()
        {
            return (this as ICloneable).Clone() as MorphologyParam;
        }

        public void CopyTo(MorphologyParam target)
        {
            target.Enabled = Enabled;
            // New lists are built from the source's elements, so source and target no longer share
            // list instances.
            target.Types = Types.ConvertAll(s => s);
            target.RepeatCounts = RepeatCounts.ConvertAll(s => s);
        }

        object ICloneable.Clone()
        {
            var clone = new MorphologyParam();
            this.CopyTo(clone);
            return clone;
        }

        public bool IsAllZero()
        {
            int sum = 0;
            foreach(var v in this.RepeatCounts)
            {
                sum += v;
            }

            if(sum == 0)
                return true;

            return false;
        }
    }
}
