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
            // A null value makes the foreach throw, and so does any item that is not an
            // AttachInspParam.
            IList attachInspParams = (IList)value;
            List<AttachInspParam> shownParams = new List<AttachInspParam>();

            foreach(AttachInspParam storedParam in attachInspParams)
            {
                // Copies are scaled, so the stored millimetre values stay as they are however
                // often Convert is called.
                AttachInspParam attachInspParam = storedParam.Clone();
                if (_coordUnit == eCoordUnit.UM)
                {
                    attachInspParam.SpecW = MathUtil.ConvertUnitMilliToMicro(attachInspParam.SpecW);
                    attachInspParam.ErrRangeW = MathUtil.ConvertUnitMilliToMicro(attachInspParam.ErrRangeW);
                    attachInspParam.SpecH = MathUtil.ConvertUnitMilliToMicro(attachInspParam.SpecH);
                    attachInspParam.ErrRangeH = MathUtil.ConvertUnitMilliToMicro(attachInspParam.ErrRangeH);
                }
                shownParams.Add(attachInspParam);
            }

            // In millimetre mode the stored items themselves are shown, so edits go straight into
            // them.
            return _coordUnit == eCoordUnit.UM ? shownParams : attachInspParams;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Millimetre-mode edits go straight into the stored items, which are the same objects,
            // so there is no way back.
            throw new NotSupportedException();
        }
    }
}
