/*
 * Converts a button-set bit field into a Visibility for XAML bindings, and the converter parameter
 * chooses whether an empty set shows or hides the target.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace NotificationPL.Control
{
    class ButtonRowToVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            uint buttons = (uint)value;
            // A null or "0" parameter converts to 0 and keeps normal mode. With "1", toggle mode
            // shows the target only when buttons is 0.
            bool toggle = System.Convert.ToInt32(parameter as string) != 0;

            if (toggle)
                return (buttons == 0) ? Visibility.Visible : Visibility.Collapsed;
            else
                return (buttons == 0) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
