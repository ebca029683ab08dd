using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

// The keys under which the player's data is saved.
public static class DataKey
{
	public const string KEY_ACCOUNT_DATA = "AccountData";
	public const string KEY_LOGIN_DATA = "LoginData";
	public const string KEY_PLAYER_DATA = "PlayerData";
	public const string KEY_PLAYER_GAME_DATA = "PlayerGameData";
	public const string KEY_PURCHASED_ITEM_LIST = "PurchasedItemList";
	public const string KEY_UNLOCKED_CHARACTER_DATA = "UnlockedCharacterData";
	public const string KEY_USED_PROMOCODES_LIST = "UsedPromoCodesList";
	public const string KEY_SCENE_COUNT_DATA = "SceneCountData";
	public const string KEY_TIPS_DATA = "TipsData";
	public const string KEY_IAP_DATA = "IAPData";
	public const string KEY_DAILY_ACHIEVEMENT = "DailyAchievement";
	public const string KEY_DAILY_ACHIEVEMENT_DETAIL = "DailyAchievementDetail";
	public const string KEY_TOURNAMENT_DATA = "TournamentData";
	public const string KEY_TOURNAMENT_COUNT = "TournamentCount";
	public const string KEY_EVENT_INFO = "EventInfo";
	public const string KEY_FULL_LIST = "FullList";
	public const string KEY_CURRENT_LIST = "CurrentList";
	public const string KEY_TOURNAMENT_WORLD_CUP_FINISHED = "TournamentWorldCupFinished";
}

// The player's saved values by key: kept in memory, written to PlayerPrefs by SaveKey and read back by LoadKey.
public static class SaveManager
{
	private const string PREFS_KEY = "SaveManager";

	private static Dictionary<string, string> keys;

	public static void LoadKey()
	{
		string saved = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		keys = saved == string.Empty
			? new Dictionary<string, string>()
			: JsonSerializer.Deserialize<Dictionary<string, string>>(saved);
	}

	public static void SaveKey()
	{
		if (keys == null)
		{
			LoadKey();
		}
		PlayerPrefs.SetString(PREFS_KEY, JsonSerializer.Serialize(keys));
		PlayerPrefs.Save();
	}

	// The value saved under the key, or the type's default (null for text) when there is none.
	public static T GetKey<T>(string _key)
	{
		if (keys == null)
		{
			LoadKey();
		}
		string value;
		if (!keys.TryGetValue(_key, out value))
		{
			return default(T);
		}
		return (T)Convert.ChangeType(value, typeof(T));
	}

	public static void SetKey<T>(string _key, T _value)
	{
		if (keys == null)
		{
			LoadKey();
		}
		keys[_key] = Convert.ToString(_value);
	}
}
