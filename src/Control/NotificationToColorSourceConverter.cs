/*
 * Maps a notification severity to an accent brush, with one colour for warning-level types and
 * another for everything else.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace NotificationPL.Control
{
    [ValueConversion(typeof(Notification), typeof(string))]
    public class NotificationToColorSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Notification notificationType = (Notification)value;

            // Warning, Error and Critical share the first brush. Every other value falls to the
            // default branch, including values not listed here. Each call creates a new brush.
            switch (notificationType)
            {
                case Notification.Warning:
                case Notification.Error:
                case Notification.Critical:
                    return new SolidColorBrush(Color.FromRgb(246,146,30)); 

                case Notification.Information:
                case Notification.Help:
                case Notification.Normal:
                default:
                    return new SolidColorBrush(Color.FromRgb(235,0,139));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
