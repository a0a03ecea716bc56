/*
 * Stores light settings per light id. A LightInfo holds a list of LightParam entries, each giving
 * a channel, a level and an on/off state, and LightInfo compares them by value. Equality sorts the
 * entries by channel so list order does not matter, and the hash XORs the entry hashes so it also
 * ignores order. LightIndex identifies one light by its id and channel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VisionCommon
{
    public class LightRecipe : ICloneCopy<LightRecipe>
    { 
        public eLightId LightId { get; set; }
        public LightInfo LightInfo { get; set; } = new LightInfo();

        public LightRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as LightRecipe;
        }

        object System.ICloneable.Clone()
        {
            LightRecipe recipe = new LightRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(LightRecipe target)
        {
            target.LightId = this.LightId;
            // LightInfo must be non-null; the target receives a new list of cloned entries.
            target.LightInfo = this.LightInfo.Clone();
        }
    }

    public class LightInfo
    {
        public List<LightParam> LightParams { get; set; } = new List<LightParam>();

        public LightInfo Clone()
        {
            return new LightInfo()
            {
                LightParams = this.LightParams.Select(x => x.Clone()).ToList()
            };
        }

        /// <summary>
        /// Scans the list in order and returns true at the first entry with the given channel. An
        /// empty list returns false.
        /// </summary>
        public static bool HasChannel(List<LightParam> lightParams, int ch)
        {
            foreach(LightParam lp in lightParams)
            {
                if(lp.Ch == ch)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            // This parses as (obj is LightInfo) == false, so null and objects of other types both
            // return false.
            if (obj is LightInfo == false)
                return false;

            LightInfo target = obj as LightInfo;

            // LightInfo does not overload ==, so this is a reference check that short-cuts
            // comparing an object with itself.
            if (this == target)
                return true;

            if (this.LightParams.Count != target.LightParams.Count)
                return false;

            // Sorting both lists by channel makes the comparison ignore order: [ch2, ch1] equals
            // [ch1, ch2] when the matching entries agree. OrderBy is stable, so entries that share
            // a channel keep their list order and must appear in the same order on both sides.
            List<LightParam> lightParams1 = this.LightParams.OrderBy(lp => lp.Ch).ToList<LightParam>();
            List<LightParam> lightParams2 = target.LightParams.OrderBy(lp => lp.Ch).ToList<LightParam>();

            for(int i = 0; i < lightParams1.Count; i++)
            {
                if(lightParams1[i].Equals(lightParams2[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// should override GetHashCode() when overriding Equals()
        /// </summary>
        public override int GetHashCode()
        {
            if(0 < this.LightParams.Count)
            {
                // XOR does not depend on order, which matches Equals: the same entries in any
                // order give the same hash.
                int hash = this.LightParams[0].GetHashCode();
                for(int i = 1; i < this.LightParams.Count; i++)
                {
                    hash = hash ^ this.LightParams[i].GetHashCode();
                }
                return hash;
            }
            // All empty LightInfo objects are equal, so they share one hash.
            return 0;
        }

        public override string ToString()
        {
            string text = string.Empty;
            // Each parameter goes on its own line and is followed by a newline, including the last
            // one; an empty list gives an empty string.
            foreach (LightParam param in this.LightParams)
            {
                text += string.Format("{0}\n", param);
            }
            return text;
        }

    }

    public class LightParam
    {
        public eLightId LightId { get; set; } 
        public int Ch { get; set; } = 1;
        public int Level { get; set; } = 80;
        public bool OnOff { get; set; } = true;

        public override bool Equals(object obj)
        {
            if (obj is LightParam == false)
                return false;

            LightParam target = obj as LightParam;

            if (this == target)
                return true;

            // Two params are equal only when all four fields match.
            return this.LightId == target.LightId
                && this.Ch == target.Ch
                && this.Level == target.Level
                && this.OnOff == target.OnOff;
        }

        /// <summary>
        /// should override GetHashCode() when overriding Equals()
        /// </summary>
        public override int GetHashCode()
        {
            // XORs the fields. Equal params always hash alike, but for the same id and state, Ch 1
            // with Level 2 and Ch 2 with Level 1 both give 1^2 = 3.
            return this.LightId.GetHashCode() ^ Ch ^ Level ^ OnOff.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Id : {0}, Ch : {1}, Level : {2}, OnOff : {3}",this.LightId, this.Ch, this.Level, this.OnOff);
        }

        public LightParam Clone()
        {
            return new LightParam()
            {
                LightId = this.LightId,
                Ch = this.Ch,
                Level = this.Level,
                OnOff = this.OnOff
            };
        }
    }

    /// <summary>
    /// Identity depends only on the light id and the channel, and Equals and GetHashCode agree on
    /// that, so the type works as a dictionary or set key.
    /// </summary>
    public class LightIndex
    {
        public eLightId LightId { get; set; }
        public int Ch { get; set; }

        public override int GetHashCode()
        {
            return this.LightId.GetHashCode() ^ this.Ch.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The as-cast gives null for null or for any other type, and Equals then returns
            // false.
            LightIndex index = obj as LightIndex;
            return index != null && index.LightId == this.LightId && index.Ch == this.Ch;
        }

        public LightIndex Clone()
        {
            return new LightIndex()
            {
                LightId = this.LightId,
                Ch = this.Ch,
            };
        }
    }
}
