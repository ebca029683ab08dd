using System.Collections.Generic;
using Flurry;

// The kinds of analytics event the game logs.
public enum FlurryEventType
{
	GameSession,
	InAppPurchase,
	PlayerTags,
	Purchase,
	Training
}

// Sends the game's analytics events to Flurry.
public class FlurryAnalyticsController
{
	public static readonly FlurryAnalyticsController Instance = new FlurryAnalyticsController();

	public void LogEvent(string _eventName, Dictionary<string, string> _parameters, bool _isTimed = false)
	{
		FlurryAgent.LogEvent(_eventName, _parameters, _isTimed);
	}
}
