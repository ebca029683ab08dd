/*
 * Value type carrying one event offer: id, coin and gold reward, country, type, entry cost, and
 * the places it starts with. All fields are set together through SetTournamentEventInfo.
 */
using UnityEngine;

[System.Serializable]
public struct TournamentEventInfo
{
	private int id;
	private int rewardCoin;
	private int rewardGold;
	private Country country;
	private TournamentType type;
	private int cost;

	private TournamentPlaces currentPlaces;

	public void SetTournamentEventInfo(int _id, int _coin, int _gold, Country _country, TournamentType _type, int _cost, TournamentPlaces _places)
	{
		id = _id;
		rewardCoin = _coin;
		rewardGold = _gold;
		country = _country;
		type = _type;
		cost = _cost;
		currentPlaces = _places;
	}

	public int GetId()
	{
		return id;
	}

	public int GetRewardCoin()
	{
		return rewardCoin;
	}

	public int GetRewardGold()
	{
		return rewardGold;
	}

	public Country GetCountry()
	{
		return country;
	}

	public TournamentType GetEventType()
	{
		return type;
	}

	public int GetCost()
	{
		return cost;
	}

	/// <summary>
	/// Being a struct, this changes only the copy it is called on, not a copy stored in a list.
	/// </summary>
	public void SetCurrentPlaces(TournamentPlaces _places)
	{
		currentPlaces = _places;
	}

	public TournamentPlaces GetCurrentPlaces()
	{
		return currentPlaces;
	}
}
