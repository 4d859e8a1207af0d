/*
 * Picks a text brush from a bool. True gives dark gray (51,51,51) and false gives light gray
 * (153,153,153), both with alpha 254. ConvertBack returns an empty string.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Renveto.ZPVIP.UserControls.Convert
{
    [ValueConversion(typeof(bool), typeof(Color))]
    public class UnReadTextColorConvert : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-bool or null value throws when unboxed.
            var isUnRead = (bool)value;

            return isUnRead ? 
            new SolidColorBrush(Color.FromArgb(254, 51, 51, 51)) : new SolidColorBrush(Color.FromArgb(254, 153, 153, 153));

        }



        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
