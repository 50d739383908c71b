// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): NotificationManager,
// NotificationParams and NotificationIdHandler. Scheduled notifications are kept in a list and
// printed as: Notification <id> in <Delay> "<Title>": <Message>
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound = true;
        public string CustomSound;
        public bool Vibrate = true;
        public int[] Vibration = { 500, 1000 };
        public bool Light = true;
        public int LightOnMs = 3000;
        public int LightOffMs = 3000;
        public Color LightColor = Color.white;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
        public NotificationExecuteMode ExecuteMode;
        public string CallbackData;
    }

    public static class NotificationIdHandler
    {
        private static int _lastId;

        public static int GetNotificationId()
        {
            _lastId++;
            return _lastId;
        }
    }

    public static class NotificationManager
    {
        private static readonly List<NotificationParams> _scheduled = new List<NotificationParams>();

        /// <summary>The notifications scheduled and not cancelled (stand-in record).</summary>
        public static IList<NotificationParams> Scheduled
        {
            get { return _scheduled.AsReadOnly(); }
        }

        /// <summary>
        /// Nothing reaches Android in this stub, while the plugin schedules a real notification to
        /// appear after Delay.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            if (notificationParams == null)
                return 0;
            if (notificationParams.Id == 0)
                notificationParams.Id = NotificationIdHandler.GetNotificationId();
            _scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            _scheduled.Add(notificationParams);
            Console.WriteLine("Notification " + notificationParams.Id + " in " + notificationParams.Delay
                + " \"" + notificationParams.Title + "\": " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void CancelAll()
        {
            _scheduled.Clear();
        }

        public static void RegisterForNotif()
        {
        }
    }
}
