/*
 * Asset that lists three tournament events for each day, each preset to one type: Open, Grand Prix
 * or Master Series.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentEventData : ScriptableObject 
{
	public List<DailyEvent> allDays;
}

// => Daily Events
[System.Serializable]
public class DailyEvent 
{
	public EventInfo firstEvent = new EventInfo(TournamentType.Open);
	public EventInfo secondEvent = new EventInfo(TournamentType.Grand_Prix);
	public EventInfo thirdEvent = new EventInfo(TournamentType.Master_Series);
}
