/*
 * Converts a string to true when it has at least one character and to false when it is null or
 * empty. ConvertBack returns Binding.DoNothing, so target changes are never written back.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace Renveto.ZPVIP.UserControls.Convert
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringNoEmptyConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // null casts without error and yields false, but a non-string value throws
            // InvalidCastException.
            var str = (string)value;
            return string.IsNullOrEmpty(str) ? false : true;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
