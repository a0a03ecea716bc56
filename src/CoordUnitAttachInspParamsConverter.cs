using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace VisionCommon
{
    /// <summary>
    /// Shows each AttachInspParam's spec and error range in the configured coordinate unit.
    /// </summary>
    public class CoordUnitAttachInspParamsConverter : IValueConverter
    {
        private eCoordUnit _coordUnit;

        public CoordUnitAttachInspParamsConverter()
        {
            // The unit is read once, when the converter is built, so a later change to the setting
            // does not reach this instance.
            _coordUnit = VisionSettingManager.VisionSetting.CoordUnit;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here. Any item that is not an AttachInspParam makes the foreach
            // cast throw.
            IList attachInspParams = (IList)value;

            foreach(AttachInspParam attachInspParam in attachInspParams)
            {
                // The values are rewritten in place on the bound objects, not on copies. Each
                // Convert call in micrometre mode scales the stored millimetre values again.
                if (_coordUnit == eCoordUnit.UM)
                {
                    attachInspParam.SpecW = MathUtil.ConvertUnitMilliToMicro(attachInspParam.SpecW);
                    attachInspParam.ErrRangeW = MathUtil.ConvertUnitMilliToMicro(attachInspParam.ErrRangeW);
                    attachInspParam.SpecH = MathUtil.ConvertUnitMilliToMicro(attachInspParam.SpecH);
                    attachInspParam.ErrRangeH = MathUtil.ConvertUnitMilliToMicro(attachInspParam.ErrRangeH);
                }
            }

            return attachInspParams;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Edits go straight into the items, which are the same objects, so there is no way
            // back.
            throw new NotSupportedException();
        }
    }
}
