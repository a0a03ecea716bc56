/*
 * Holds the main screen layout choices, the FOV image arrangement and the main display type, both
 * enum values. Clone creates a new recipe and CopyTo copies the two fields into it.
 */
using System;
using System.Collections.Generic;

namespace VisionCommon
{
    public class MainUiRecipe : ICloneCopy<MainUiRecipe>, ICloneable
    {
        /// <summary>
        /// 전체 Unit의 Fov Image 나열 위치 (가로 획 세로)
        /// </summary>
        public eFovUiPos FovUiPos { get; set; }

        public eDisplayType MainDisplayType { get; set; }

        public MainUiRecipe Clone()
        {
            return (this as ICloneable).Clone() as MainUiRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            MainUiRecipe recipe = new MainUiRecipe();
            this.CopyTo(recipe);
            return recipe;
        }
        #endregion

        public void CopyTo(MainUiRecipe target)
        {
            target.FovUiPos = this.FovUiPos;
            target.MainDisplayType = this.MainDisplayType;
        }
    }
}
