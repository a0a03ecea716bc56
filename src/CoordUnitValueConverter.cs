/*
 * Converts a stored coordinate for display in the unit chosen in the vision settings, and converts
 * edited text back. In micrometre mode, values go through MathUtil on the way in and out; in
 * millimetre mode they pass unchanged. The static helpers do the same for code outside a binding.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VisionCommon
{
    public class CoordUnitValueConverter : IValueConverter
    {
        /// <summary>
        /// Read once in the constructor, so an instance keeps the unit that was set when it was
        /// created; the static helpers read the setting on every call.
        /// </summary>
        private eCoordUnit _coordUnit;

        public CoordUnitValueConverter()
        {
            _coordUnit = VisionSettingManager.VisionSetting.CoordUnit;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast unboxes, so a value that is not a boxed double, null included, throws.
            double coordValue = (double)value;

            if (_coordUnit == eCoordUnit.UM)
            {
                return MathUtil.ConvertUnitMilliToMicro(coordValue);
            }

            return coordValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here. Text that does not parse as a number leaves the stored
            // value as it is and shows a binding error.
            string stringValue = value.ToString();
            double result = 0;
            // TryParse without a format provider parses with the thread's current culture, not the
            // culture argument.
            if (!double.TryParse(stringValue, out result))
            {
                return DependencyProperty.UnsetValue;
            }

            if (_coordUnit == eCoordUnit.UM)
            {
                return MathUtil.ConvertUnitMicroToMilli(result);
            }

            return result;
        }

        public static double GetCoordUnitValue(double value)
        {
            if (VisionSettingManager.VisionSetting.CoordUnit == eCoordUnit.UM)
            {
                return MathUtil.ConvertUnitMilliToMicro(value);
            }

            return value;
        }

        public static string GetCoordUnitString(double value)
        {
            if (VisionSettingManager.VisionSetting.CoordUnit == eCoordUnit.UM)
            {
                return MathUtil.ConvertUnitMilliToMicro(value).ToString("F1");
            }

            // In millimetre mode the text has four decimals: 1.23456 gives "1.2346". The
            // micrometre branch keeps one decimal.
            return value.ToString("F4");
        }
    }
}
