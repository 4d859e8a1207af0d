/*
 * WPF converter that turns a long timestamp into a full conversation date string through DateUtil.
 * The boolean flag it passes depends on the size of the value, and ConvertBack returns an empty
 * string.
 */
using System;
using System.Windows.Data;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.UserControls.Convert
{
    [ValueConversion(typeof(long), typeof(string))]
    public class FullDateConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a boxed long; a boxed int throws InvalidCastException and null throws
            // NullReferenceException.
            long timestamp = (long)value;

            string time;
            // 1700000000000 is above the threshold and goes to the true branch, while 1700000000
            // goes to the false branch.
            if (timestamp > 1000000000000)
            {
                time = DateUtil.FormatConversationFullDate(timestamp, true);
            }
            else
            {
                time = DateUtil.FormatConversationFullDate(timestamp, false);
            }

            return time;
        }



        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
