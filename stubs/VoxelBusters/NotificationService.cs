// Stand-in for VoxelBusters NativePlugins' NotificationService (SDK stand-in, see README): a working
// replacement for the scheduling side. ScheduleLocalNotification keeps the notification and answers a
// new id; CancelLocalNotification and CancelAllLocalNotification remove them; ScheduledNotifications
// shows what is scheduled. Nothing is delivered here (there is no tray), so ClearNotifications has
// nothing to clear and the received/launched events are never raised. The registered notification types
// are kept and answered back. Registering for remote notifications answers at once through
// DidFinishRegisterForRemoteNotificationEvent with the token "local-device-token".
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [System.Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class NotificationService : MonoBehaviour
    {
        public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

        public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
        public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
        public static event ReceivedNotificationResponse DidLaunchWithRemoteNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

        const string DeviceToken = "local-device-token";

        static int s_nextId;

        readonly List<string> m_ids = new List<string>();
        readonly List<CrossPlatformNotification> m_scheduled = new List<CrossPlatformNotification>();
        NotificationType m_types = NotificationType.None;
        bool m_remote;

        /// <summary>The notifications scheduled and not cancelled, in the order they were scheduled.</summary>
        public IList<CrossPlatformNotification> ScheduledNotifications { get { return new ReadOnlyCollection<CrossPlatformNotification>(m_scheduled); } }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            if (notification == null)
            {
                Debug.LogError("NotificationService.ScheduleLocalNotification: the notification is null");
                return null;
            }
            string id = "local-notification-" + (++s_nextId);
            m_ids.Add(id);
            m_scheduled.Add(notification);
            Debug.Log("NotificationService.ScheduleLocalNotification " + id + " " + notification);
            return id;
        }

        public void CancelLocalNotification(string notificationID)
        {
            int index = m_ids.IndexOf(notificationID);
            Debug.Log("NotificationService.CancelLocalNotification " + notificationID + (index < 0 ? " (not scheduled)" : string.Empty));
            if (index < 0) return;
            m_ids.RemoveAt(index);
            m_scheduled.RemoveAt(index);
        }

        public void CancelAllLocalNotification()
        {
            Debug.Log("NotificationService.CancelAllLocalNotification (" + m_ids.Count + ")");
            m_ids.Clear();
            m_scheduled.Clear();
        }

        public void ClearNotifications()
        {
            Debug.Log("NotificationService.ClearNotifications");
        }

        public void RegisterNotificationTypes(NotificationType notificationTypes)
        {
            Debug.Log("NotificationService.RegisterNotificationTypes " + notificationTypes);
            m_types = notificationTypes;
        }

        public NotificationType EnabledNotificationTypes()
        {
            return m_types;
        }

        public void RegisterForRemoteNotifications()
        {
            Debug.Log("NotificationService.RegisterForRemoteNotifications");
            m_remote = true;
            RegisterForRemoteNotificationCompletion handler = DidFinishRegisterForRemoteNotificationEvent;
            if (handler != null) handler(DeviceToken, null);
        }

        public void UnregisterForRemoteNotifications()
        {
            Debug.Log("NotificationService.UnregisterForRemoteNotifications" + (m_remote ? string.Empty : " (was not registered)"));
            m_remote = false;
        }
    }
}
