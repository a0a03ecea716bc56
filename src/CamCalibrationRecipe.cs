/*
 * Carries three on/off flags for camera calibration and copies them field by field; Clone builds a
 * fresh instance and fills it through CopyTo.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace VisionCommon
{
    public class CamCalibrationRecipe : ICloneCopy<CamCalibrationRecipe>, ICloneable
    {
        #region [네임스페이스 종속적 사용자 전용]
        public bool Used { get; set; }
        #endregion [네임스페이스 종속적 사용자 전용]

        /// <summary>
        /// Browsable(false) keeps Enabled and Loaded out of a property grid while Used stays
        /// visible; all three are still copied.
        /// </summary>
        [Browsable(false)]
        public bool Enabled { get; set; }

        [Browsable(false)]
        public bool Loaded { get; set; }

        public CamCalibrationRecipe Clone()
        {
            return (this as ICloneable).Clone() as CamCalibrationRecipe;
        }

        public void CopyTo(CamCalibrationRecipe target)
        {
            target.Used             = Used;
            target.Enabled          = Enabled;
            target.Loaded           = Loaded;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            CamCalibrationRecipe target = new CamCalibrationRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion [/ICloneable]
    }
}
