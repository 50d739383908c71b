/*
 * Schedules one local Android reminder a day ahead each time the app starts. The first
 * ManagerNotification to wake claims the static Instance, and only that one acts in Start. It
 * cancels pending notifications, registers, then hands ScheduleCustom to
 * ManagerTime.Instance.Delay as a callback, so the reminder is built later rather than inline.
 */
using UnityEngine;
using System;
namespace Assets.SimpleAndroidNotifications
{
    public class ManagerNotification : MonoBehaviour
    {
        private static ManagerNotification _instance = null;
        public static ManagerNotification Instance
        {
            get
            {
                return _instance;
            }
        }
        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        void Start()
        {
            if (_instance == this)
            {
                // Cancel, register, then schedule: the new reminder is created only after
                // CancelAll has run, so CancelAll cannot remove it. ManagerTime.Instance must
                // already be set here for the Delay call to work.
                NotificationManager.CancelAll();
                NotificationManager.RegisterForNotif();
                ManagerTime.Instance.Delay(1, delegate
                {
                    ScheduleCustom();
                });
            }
        }
        public void ScheduleCustom()
        {
            // 24 h × 60 min × 60 s = 86400 seconds, so the notification fires one day after it is
            // scheduled.
            long t = 24 * 60 * 60;
            // Each call takes a fresh Id from NotificationIdHandler. CallbackData records the
            // local creation time, formatted with the current culture.
            var notificationParams = new NotificationParams
            {
                Id = NotificationIdHandler.GetNotificationId(),
                Delay = TimeSpan.FromSeconds(t),
                Title = "Free chest available!",
                Message = "Open it now!",
                Ticker = "Free chest available!",
                Sound = true,
                Vibrate = true,
                Vibration = new int[] { 500 },
                Light = true,
                LightOnMs = 1000,
                LightOffMs = 1000,
                LightColor = Color.red,
                CustomSound = "owl_loud",
                SmallIcon = NotificationIcon.Chest,
                SmallIconColor = new Color(1f, 1f, 1f),
                LargeIcon = "anp_chest_big",
                ExecuteMode = NotificationExecuteMode.Inexact,
                CallbackData = "notification created at " + DateTime.Now
            };
            NotificationManager.SendCustom(notificationParams);

         
        }

    }

    public class NotificationCallback
    {
        public int Id;
        public string Data;
    }
}
