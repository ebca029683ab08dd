// Stand-in for the device's local-notification service: it records the notifications the
// game schedules (and prints them) instead of showing them.
using System;
using System.Collections.Generic;

namespace Notifications
{
    public class ScheduledNotification
    {
        public int Id;
        public string Message;
        public DateTime FireDate;
    }

    public static class LocalNotifications
    {
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void Schedule(int id, string message, DateTime fireDate)
        {
            Cancel(id);
            Scheduled.Add(new ScheduledNotification { Id = id, Message = message, FireDate = fireDate });
            Console.WriteLine("[Notification] #" + id + " at " + fireDate.ToString("u") + ": " + message);
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }
    }
}
