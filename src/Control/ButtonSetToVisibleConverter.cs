/*
 * Shows a bound element only when the button bit field shares at least one bit with the mask
 * passed as the converter parameter string.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NotificationPL.Control
{
    [ValueConversion(typeof(UInt32), typeof(String))]
    public class ButtonSetToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, mask "2" with buttons 3 gives Visible, and with buttons 1 gives
            // Collapsed. A null parameter gives mask 0, so the result is always Collapsed.
            UInt64 mask = System.Convert.ToUInt64(parameter as String);
            UInt32 buttons = (UInt32)value;

            return ((buttons & mask) != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
