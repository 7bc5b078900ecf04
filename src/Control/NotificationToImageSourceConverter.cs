/*
 * Maps a notification severity to a relative icon path string for an image binding, and returns an
 * empty string when no icon applies.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace NotificationPL.Control
{
    [ValueConversion(typeof(Notification),typeof(string))]
    class NotificationToImageSourceConverter : IValueConverter
    {

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through
        /// IValueConverter, which is how the binding engine calls it.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Notification notificationType = (Notification)value;
            // The source stays empty for Normal and for any value not matched below, so those
            // notifications show no icon.
            string source = String.Empty;

            switch (notificationType)
            {
                // Critical has no icon of its own and reuses the warning icon.
                case Notification.Critical:
                case Notification.Warning:
                    source = "../Assets/warning_16.png";
                    break;

                case Notification.Error:
                    source = "../Assets/Error_16.png";
                    break;

                case Notification.Information:
                    source = "../Assets/Information_16.png";
                    break;

                case Notification.Help:
                    source = "../Assets/question_16.png";
                    break;

            }
            return source;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
