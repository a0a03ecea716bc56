/*
 * Holds one reference-point offset. Clone makes a new recipe, and CopyTo gives it the result of
 * the offset's own Clone instead of the same reference.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class RefPointRecipe : ICloneCopy<RefPointRecipe>, ICloneable
    {
        public StaticPoint Offset { get; set; } = new StaticPoint();

        public RefPointRecipe Clone()
        {
            return (this as ICloneable).Clone() as RefPointRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            RefPointRecipe target = new RefPointRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion [/ICloneable]

        public void CopyTo(RefPointRecipe target)
        {
            target.Offset = Offset.Clone() as StaticPoint;
        }
    }
}
