// Stands in for UnityEngine.iOS local notifications: scheduled ones are recorded, never shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertAction { get; set; }
        public string alertBody { get; set; }
        public int applicationIconBadgeNumber { get; set; }
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

        internal static void ResetState() { s_Scheduled.Clear(); }

        public static LocalNotification[] scheduledLocalNotifications { get { return s_Scheduled.ToArray(); } }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            s_Scheduled.Add(notification);
            Debug.Log("NotificationServices.ScheduleLocalNotification " + notification.fireDate.ToString("u") + " " + notification.alertBody);
        }
        public static void CancelAllLocalNotifications() { s_Scheduled.Clear(); }
        /// <summary>
        /// Unity removes delivered notifications here; this stub does nothing.
        /// </summary>
        public static void ClearLocalNotifications() { }
    }
}
