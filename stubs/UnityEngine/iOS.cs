// Stands in for UnityEngine.iOS local notifications: scheduled ones are recorded, never shown.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
    public enum CalendarUnit { Era = 2, Year = 4, Month = 8, Day = 16, Hour = 32, Minute = 64, Second = 128, Week = 256, Weekday = 512 }

    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string timeZone { get; set; }
        public CalendarUnit repeatInterval { get; set; }
        public string alertAction { get; set; }
        public string alertBody { get; set; }
        public string alertLaunchImage { get; set; }
        public string soundName { get; set; }
        public int applicationIconBadgeNumber { get; set; }
        public IDictionary userInfo { get; set; }
        public bool hasAction { get; set; } = true;
        public static string defaultSoundName { get { return "default"; } }
    }

    public sealed class RemoteNotification
    {
        public string alertBody { get; internal set; }
        public int applicationIconBadgeNumber { get; internal set; }
        public IDictionary userInfo { get; internal set; }
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();
        static readonly List<LocalNotification> s_Received = new List<LocalNotification>();

        internal static void ResetState() { s_Scheduled.Clear(); s_Received.Clear(); }

        public static LocalNotification[] scheduledLocalNotifications { get { return s_Scheduled.ToArray(); } }
        public static LocalNotification[] localNotifications { get { return s_Received.ToArray(); } }
        public static int localNotificationCount { get { return s_Received.Count; } }
        public static RemoteNotification[] remoteNotifications { get { return new RemoteNotification[0]; } }
        public static int remoteNotificationCount { get { return 0; } }
        public static byte[] deviceToken { get { return null; } }
        public static string registrationError { get { return null; } }
        public static NotificationType enabledNotificationTypes { get; private set; }

        public static void RegisterForNotifications(NotificationType notificationTypes) { enabledNotificationTypes = notificationTypes; }
        public static void RegisterForNotifications(NotificationType notificationTypes, bool registerForRemote) { enabledNotificationTypes = notificationTypes; }
        public static void UnregisterForRemoteNotifications() { }
        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            s_Scheduled.Add(notification);
            Debug.Log("NotificationServices.ScheduleLocalNotification " + notification.fireDate.ToString("u") + " " + notification.alertBody);
        }
        public static void PresentLocalNotificationNow(LocalNotification notification) { s_Received.Add(notification); }
        public static void CancelLocalNotification(LocalNotification notification) { s_Scheduled.Remove(notification); }
        public static void CancelAllLocalNotifications() { s_Scheduled.Clear(); }
        public static void ClearLocalNotifications() { s_Received.Clear(); }
        public static void ClearRemoteNotifications() { }
        public static LocalNotification GetLocalNotification(int index) { return s_Received[index]; }
    }
}
