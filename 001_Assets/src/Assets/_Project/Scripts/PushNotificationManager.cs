using System;
using Notifications;

// The notifications the game asks the device to show later.
public enum NotificationType
{
	COME_BACK
}

// Schedules the game's local notifications: when the player leaves, a reminder to come back a day later.
public class PushNotificationManager
{
	public static readonly PushNotificationManager Instance = new PushNotificationManager();

	private const int COME_BACK_DAYS = 1;

	public void SetupPushNotification(NotificationType _type)
	{
		switch (_type)
		{
		case NotificationType.COME_BACK:
			LocalNotifications.Schedule((int)_type, LanguageManager.Instance.GetText("notification_come_back"),
				DateTimeController.GetTimeFromNowByDay(COME_BACK_DAYS));
			break;
		}
	}
}
