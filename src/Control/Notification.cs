namespace NotificationPL.Control
{
    /// <summary>
    /// The kind of a notification: it chooses the icon and the colour of the control.
    /// </summary>
    public enum Notification
    {
        /// <summary>
        /// Normal has no icon: the image converter gives it an empty source.
        /// </summary>
        Normal,
        Information,
        Warning,
        Error,
        Critical,
        Help
    }
}
