using System;

// One tournament of a day in the calendar (Data/Tournament): its kind and its host country.
[Serializable]
public class EventInfo
{
	public TournamentType type;
	public Country country;

	// For the data loader, which fills the fields itself.
	public EventInfo()
	{
	}

	public EventInfo(TournamentType _type)
	{
		type = _type;
	}
}
