/*
 * Describes one FOV: its id and name, its main UI entries, and its camera, pattern, calibration,
 * reference point, setup and camera calibration recipes. CopyTo builds the copy from each
 * sub-recipe's Clone. GetFovUiPosRowCol maps a UI slot onto a cell of a grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace VisionCommon
{
    public class FovRecipe : ICloneCopy<FovRecipe>
    {
        public eFovId FovId { get; set; }
        public string FovName { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<MainUiRecipe> MainUiRecipes { get; set; } = new System.Collections.ObjectModel.ObservableCollection<MainUiRecipe>();
        public CamRecipe CamRecipe { get; set; } = new CamRecipe();
        public PatternRecipe PatternRecipe { get; set; } = new PatternRecipe();
        public CalFovRecipe CalFovRecipe { get; set; } = new CalFovRecipe();
        public RefPointRecipe RefPointRecipe { get; set; } = new RefPointRecipe();
        public FovSetupRecipe FovSetupRecipe { get; set; } = new FovSetupRecipe();

        public CamCalibrationRecipe CamCalibrationRecipe { get; set; } = new CamCalibrationRecipe();

        /// <summary>
        /// The enum's integer value is a row-major index into a grid five columns wide. A value of
        /// 7 gives row 1, column 2, and None gives (-1, -1).
        /// </summary>
        public static (int row, int col) GetFovUiPosRowCol(eFovUiPos fovUiPos)
        {
            if (fovUiPos == eFovUiPos.None)
                return (-1, -1);

            int colCount = 5;
            int row = (int)fovUiPos / colCount;
            int col = (int)fovUiPos % colCount;

            return (row, col);
        }

        public FovRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as FovRecipe;
        }

        object System.ICloneable.Clone()
        {
            FovRecipe recipe = new FovRecipe(); 
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(FovRecipe target)
        {
            target.FovId = this.FovId;
            target.FovName = this.FovName;
            // Each entry is cloned into a new collection, so the copy's list is independent of the
            // source's list.
            var mainUiRecipes = this.MainUiRecipes.Select(x => x.Clone()).ToList();
            target.MainUiRecipes = new System.Collections.ObjectModel.ObservableCollection<MainUiRecipe>(mainUiRecipes);
            // These sub-recipes are cloned without null checks, so each must be non-null.
            target.CamCalibrationRecipe = this.CamCalibrationRecipe.Clone();
            target.CamRecipe = this.CamRecipe.Clone() as CamRecipe;
            target.PatternRecipe = this.PatternRecipe.Clone();
            target.CalFovRecipe = this.CalFovRecipe.Clone();
            target.RefPointRecipe = this.RefPointRecipe.Clone();
            // A null FovSetupRecipe leaves the target's own value in place. For a FovRecipe made
            // by Clone, that value is the default new FovSetupRecipe, so such a clone never holds
            // null here.
            if (this.FovSetupRecipe != null)
                target.FovSetupRecipe = this.FovSetupRecipe.Clone();
        }
    }
}
