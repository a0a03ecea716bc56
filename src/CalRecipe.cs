/*
 * Holds the calibration settings (a coordinate system, two static points and a center type) and
 * copies them. Clone makes a new recipe and fills it through CopyTo, so CopyTo is the one place
 * that lists what a copy carries.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class CalRecipe : ICloneCopy<CalRecipe>, ICloneable
    {
        /// <summary>
        /// 중심 좌표계.
        /// </summary>
        public CoordSystem CoordSystem { get; set; } = new CoordSystem();

        /// <summary>
        /// Grab UI에서 Fov간 거리 측정치.
        /// </summary>
        public StaticPoint FovDistance { get; set; } = new StaticPoint();

        /// <summary>
        /// Grab UI에서 Theta Origin 좌표
        /// </summary>
        public StaticPoint ThetaOrigin { get; set; } = new StaticPoint();

        public eStaticCenterType StaticCenterType { get; set; }

        public CalRecipe Clone()
        {
            return (this as ICloneable).Clone() as CalRecipe;
        }

        public void CopyTo(CalRecipe target)
        {
            // Each reference-type setting is set to the result of its own Clone rather than this
            // recipe's reference. A null source property throws here, and a Clone result of
            // another type becomes null through the as cast.
            target.CoordSystem = this.CoordSystem.Clone() as CoordSystem;
            target.ThetaOrigin = this.ThetaOrigin.Clone() as StaticPoint;
            target.FovDistance = this.FovDistance.Clone() as StaticPoint;
            target.StaticCenterType = this.StaticCenterType;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            CalRecipe recipe = new CalRecipe();
            this.CopyTo(recipe);
            return recipe;
        }
        #endregion [/ICloneable]

    }
}
