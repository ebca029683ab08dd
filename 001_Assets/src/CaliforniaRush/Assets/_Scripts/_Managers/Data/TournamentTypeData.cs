/*
 * Fixed tables keyed by TournamentType give the starting bracket size, coin reward, gold reward
 * and entry cost. TournamentEventController uses them to build each event offer. Unlisted types
 * yield TournamentPlaces.None or 0.
 */
using UnityEngine;

public class TournamentTypeData : MonoBehaviour
{
	private const int defaultValue = 0;

	private const int openReward = 10000;
	private const int grandPrixReward = 12000;
	private const int masterSeriesReward = 14000;
	private const int worldCupReward = 16000;

	private const int masterSeriesGold = 100;
	private const int worldCupGold = 200;

	private const int openCost = 5000;
	private const int grandPrixCost = 6000;
	private const int masterSeriesCost = 7000;
	private const int worldCupCost = 8000;

	/// <summary>
	/// Open and World Cup both start with 8 places, Grand Prix with 16, and Master Series with 32.
	/// </summary>
	public static TournamentPlaces GetPlaces(TournamentType _type)
	{
		switch(_type)
		{
			case TournamentType.Open:
				return TournamentPlaces.Top_8;
			case TournamentType.Grand_Prix:
				return TournamentPlaces.Top_16;
			case TournamentType.Master_Series:
				return TournamentPlaces.Top_32;
			case TournamentType.World_Cup:
				return TournamentPlaces.Top_8;
		}
		return TournamentPlaces.None;
	}

	public static int GetRewardCoin(TournamentType _type)
	{
		switch(_type)
		{
			case TournamentType.Open:
				return openReward;
			case TournamentType.Grand_Prix:
				return grandPrixReward;
			case TournamentType.Master_Series:
				return masterSeriesReward;
			case TournamentType.World_Cup:
				return worldCupReward;
		}
		return defaultValue;
	}

	/// <summary>
	/// Only Master Series and World Cup pay gold, 100 and 200 respectively.
	/// </summary>
	public static int GetRewardGold(TournamentType _type)
	{
		switch(_type)
		{
			case TournamentType.Open:
				return 0;
			case TournamentType.Grand_Prix:
				return 0;
			case TournamentType.Master_Series:
				return masterSeriesGold;
			case TournamentType.World_Cup:
				return worldCupGold;
		}
		return defaultValue;
	}

	/// <summary>
	/// Each cost is half the coin reward of the same type: Master Series costs 7000 against a 14000
	/// reward.
	/// </summary>
	public static int GetCost(TournamentType _type)
	{
		switch(_type)
		{
			case TournamentType.Open:
				return openCost;
			case TournamentType.Grand_Prix:
				return grandPrixCost;
			case TournamentType.Master_Series:
				return masterSeriesCost;
			case TournamentType.World_Cup:
				return worldCupCost;
		}
		return defaultValue;
	}
}
