// Stand-in for the VAIO Care toolkit's notification API types: only the values NotificationPL names.
namespace VAIOCareToolkit.APIs
{
    public enum NotificationType
    {
        NOTIFICATION_NORMAL
    }

    public enum ToastDuration
    {
        ToastDurationYHalfSecs
    }
}

namespace VAIOCareToolkit.APIs.Notification
{
    public class NotificationItemState
    {
        public string ProblemId { get; set; }
    }
}
