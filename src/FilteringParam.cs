/*
 * Describes a filtering step as an enable flag plus a list of filter types and a list of repeat
 * counts. Cloning goes through the explicit ICloneable.Clone, which fills a new instance via
 * CopyTo. IsAllZero reports whether the repeat counts add up to nothing.
 */
using Aurora.Api.DataType;
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class FilteringParam : ICloneCopy<FilteringParam>
    {
        public bool Enabled { get; set; }
        public List<eFilteringType> Types { get; set; } = new List<eFilteringType>();
        public List<int> RepeatCounts { get; set; } = new List<int>();

        public FilteringParam Clone()
        {
            return (this as ICloneable).Clone() as FilteringParam;
        }

        public void CopyTo(FilteringParam target)
        {
            target.Enabled = Enabled;
            // ConvertAll with an identity lambda builds new lists, so the target no longer shares
            // list instances with this object.
            target.Types = Types.ConvertAll(s => s);
            target.RepeatCounts = RepeatCounts.ConvertAll(s => s);
        }

        object ICloneable.Clone()
        {
            var clone = new FilteringParam();
            this.CopyTo(clone);
            return clone;
        }

        public bool IsAllZero()
        {
            // Sums the counts: an empty list gives true, and so does a list like [2, -2] whose
            // values cancel out.
            int sum = 0;
            foreach (var v in this.RepeatCounts)
            {
                sum += v;
            }

            if (sum == 0)
                return true;

            return false;
        }
    }
}
