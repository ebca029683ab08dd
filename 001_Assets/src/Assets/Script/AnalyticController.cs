/*
 * Records game analytics in PlayerPrefs as two kinds of event. Session events keep their
 * per-session values in an in-memory dictionary and add them to a comma-separated history per key
 * when a session ends. Count events keep running totals that are written straight away.
 * Comma-terminated key lists stored under fixed prefs keys tell later runs which keys exist.
 * StartSession loads the session key list before values are logged (LogSessionEvent also starts
 * one lazily), EndSession saves, clears and starts the next session, and the result methods read
 * the stored data back as averages and totals.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnalyticController : MonoBehaviour {
	public static AnalyticController instance;

	/// <summary>
	/// Values of the current session, keyed by event key; each known key starts out as an empty
	/// string.
	/// </summary>
	public static Dictionary<string,string> analyticItemList; 
	/// <summary>
	/// Session event keys, kept in step with keysListInString, which holds the same list as a
	/// comma-terminated string such as "score,time,".
	/// </summary>
	public static List<string> eventKeys;
	/// <summary>
	/// Count event keys, loaded from prefs on first use and kept in step with
	/// countkeysListInString.
	/// </summary>
	public static List<string> countEventKeys;
	/// <summary>
	/// Prefs key under which the session key list is stored; the next two name the stored count key
	/// list and the built-in count of ended sessions.
	/// </summary>
	public static string analyticKeys = "SessionAnalyticKeys";
	public static string nonSessionKeys = "NonSessionAnalyticKeys";
	public static string sessionCountKeys = "SessionCount";
	public static string keysListInString;
	public static string countkeysListInString;

	public static void StartSession() {
		// Both branches build a fresh, empty dictionary; the key list comes from prefs, so keys
		// logged in earlier runs get an empty slot again.
		keysListInString = PlayerPrefs.GetString(analyticKeys);
		if (keysListInString != string.Empty) {
			analyticItemList = new Dictionary<string,string>();
			eventKeys = ConvertStringToList (keysListInString,',');
		} else {
			analyticItemList = new Dictionary<string,string>();
			eventKeys = new List<string>();
		}
		// ResetAnalyticData uses Add, so a key stored twice in the list would throw;
		// CheckAndAddAnalyticKey only appends unseen keys, which keeps the list unique.
		ResetAnalyticData ();
	}

	/// <summary> Call this at the end of the session. Update all the saved value with current session Data.</summary>
	public static void EndSession() {
		string savedData = string.Empty;
		// Each ended session adds one to the persistent SessionCount total.
		LogCountEvent (sessionCountKeys, 1);
		// Adds each value plus a comma to that key's history, e.g. stored "3,5," and value "7"
		// give "3,5,7,"; an empty value adds only a comma, which ConvertStringToList later drops.
		foreach (KeyValuePair<string,string> item in analyticItemList) {
			if (PlayerPrefs.HasKey(item.Key)) {
				savedData = PlayerPrefs.GetString(item.Key);
				savedData = savedData + item.Value + ",";
				PlayerPrefs.SetString(item.Key, savedData);
			} else {
				savedData = item.Value + ",";
				PlayerPrefs.SetString(item.Key, savedData);
			}
		}
		PlayerPrefs.Save ();
		analyticItemList.Clear ();
		eventKeys.Clear ();
		// After clearing, StartSession rebuilds the key list and empty slots from prefs for the
		// next session.
		StartSession ();
	}

	/// <summary> Log the Count event with string value.</summary>
	/// <param name="_eventKey">Key to be logged.</param>
	/// <param name="_value">String Value to be logged.</param>
	public static void LogCountEvent(string _eventKey, string _value) {
		// int.Parse throws on text that is not an integer.
		int intValue = int.Parse (_value);
		LogCountEvent (_eventKey, intValue);
	}

	/// <summary> Log the Count event with integer value.</summary>
	/// <param name="_eventKey">Key to be logged.</param>
	/// <param name="_value">Int Value to be logged.</param>
	public static void LogCountEvent(string _eventKey, int _value) {
		string savedData = string.Empty;
		int savedCount = 0;
		// The stored count key list is read only on first use, then kept in memory.
		if(countEventKeys == null) {
			countkeysListInString = PlayerPrefs.GetString (nonSessionKeys);
			if (countkeysListInString != string.Empty) {
				countEventKeys = ConvertStringToList (countkeysListInString,',');
			} else {
				countEventKeys = new List<string>();
			}
		}
		// For a known key, stored "4" plus a value of 2 saves "6"; an empty stored value is simply
		// replaced by the value.
		if (countEventKeys.Contains (_eventKey)) {
			savedData = PlayerPrefs.GetString (_eventKey);
			if (savedData != string.Empty) {
				savedCount = int.Parse(savedData);
				savedCount += _value;
				savedData = savedCount.ToString();
			} else {
				savedData = _value.ToString();
			}
		} else {
			// A new key's name is appended to the stored count key list before its value is saved.
			countkeysListInString = countkeysListInString + _eventKey + ",";
			countEventKeys.Add(_eventKey);
			PlayerPrefs.SetString (nonSessionKeys, countkeysListInString);
			PlayerPrefs.Save ();
			savedData = _value.ToString();
		}
		PlayerPrefs.SetString (_eventKey,savedData);
		PlayerPrefs.Save ();
	}

	public static void LogSessionEvent(string _eventKey, int _value, bool _isAddition = false) {
		LogSessionEvent (_eventKey, _value.ToString(),_isAddition);
	}

	/// <summary> Log the session event .</summary>
	/// <param name="_eventKey">Key to be logged.</param>
	/// <param name="_value">Value to be logged.</param>
	/// <param name="_isAddition">True value will add the value with the last value. False value will replace the last saved value and replace it with new one.</param>
	public static void LogSessionEvent(string _eventKey, string _value, bool _isAddition = false) {
		// A lazy start means events logged before StartSession still have a dictionary and key
		// list.
		if (analyticItemList == null) {
			StartSession ();
		}
		// Unknown keys are registered first, so the replace branch below finds the key in
		// eventKeys.
		CheckAndAddAnalyticKey (_eventKey);
		if (_isAddition) {
			AddValueToEvent(_eventKey,_value);
		} else {
			bool result = false;
			for (int count = 0; count < eventKeys.Count; count++) {
				if (eventKeys [count] == _eventKey) {
					if (analyticItemList.ContainsKey (_eventKey)) {
						result = true;
						analyticItemList [_eventKey] = _value;
					} else {
						result = true;
						analyticItemList.Add (_eventKey, _value);
					}
				}
				if (!result) {
					Debug.Log ("Key not match with the set!!");
				}
			}
		}
	}

	/// <summary> Add the value with saved value.</summary>
	public static void AddValueToEvent(string _eventKey, string _count) {
		if (analyticItemList.ContainsKey (_eventKey)) {
			int intValue;
			int intCount;
			string valueToSet;
			string currentValue;
			currentValue = analyticItemList [_eventKey];
			// When both sides parse, "3" plus "4" stores "7"; when the current value is empty the
			// parsed count replaces it, and a count that does not parse stores "0".
			bool isValue = int.TryParse (currentValue, out intValue);
			bool isdata = int.TryParse (_count, out intCount);
			if (currentValue != string.Empty && currentValue != null) {
				if (isValue && isdata) {
					intValue = intValue + intCount;
				}
				analyticItemList [_eventKey] = intValue.ToString ();
			} else {
				analyticItemList [_eventKey] = intCount.ToString ();
			}
		} else {
			Debug.Log ("Dictionary does not contain the key!");
		}
	}

	/// <summary> Save the Current session all values. </summary>
	private static void SaveSession() {
		// Writes the key list and each current value through SaveManager, without adding them to
		// the histories the way EndSession does.
		SaveManager.SetKey (analyticKeys,keysListInString);
		foreach (KeyValuePair<string,string> item in analyticItemList) {
			SaveManager.SetKey (item.Key,item.Value);
		}

		SaveManager.SaveKey ();
	}

	/// <summary> Check if key allready exist or not. True if key exist.</summary>
	private static bool CheckKeyExist(string _key) {
		if (eventKeys.Contains (_key)) {
			return true;
		} else {
			return false;
		}
	}

	private static void CheckAndAddAnalyticKey(string _key) {
		if (!CheckKeyExist (_key)) {
			eventKeys.Add(_key);
			keysListInString = keysListInString + _key + ",";
			analyticItemList.Add (_key,string.Empty);
			PlayerPrefs.SetString (analyticKeys,keysListInString);
			PlayerPrefs.Save ();
		}
	}

	/// <summary> Reset the Analytic data. This will be called in start session.</summary>
	private static void ResetAnalyticData() {
		if (eventKeys.Count > 0) {
			for(int count = 0; count < eventKeys.Count; count++) {
				analyticItemList.Add(eventKeys[count],string.Empty);
			}
		} else {
			Debug.Log ("Key List is Empty!");
		}
	}

	public static Dictionary<string, string> GetSessionResultLog()
	{
		Dictionary<string,string> resultList = new Dictionary<string,string>();
		string prefsData = string.Empty;
		keysListInString = PlayerPrefs.GetString (analyticKeys);
		// Re-reads the key list from prefs, replacing the in-memory eventKeys.
		eventKeys = ConvertStringToList (keysListInString, ',');
		if (eventKeys != null) {
			float averageValue;
			for (int count = 0; count < eventKeys.Count; count++) {
				prefsData = PlayerPrefs.GetString (eventKeys [count]);
				List<string> dataList = ConvertStringToList (prefsData, ',');
				// Each history is averaged, e.g. "3,5,7," gives 5; a key with no stored history
				// gives 0.
				averageValue = CalculateAverageData (dataList);
				resultList.Add (eventKeys [count], averageValue.ToString());
			}
			return resultList;
		} else {
			Debug.Log ("No Keys found!");
			return null;
		}
	}

	public static Dictionary<string, string> GetCountResultLog() {
		Dictionary<string,string> resultList = new Dictionary<string,string>();
		// Either branch returns the stored totals as text; the first loads the key list from
		// prefs, and the second re-parses the cached key string.
		if (countEventKeys == null) {
			countkeysListInString = PlayerPrefs.GetString (nonSessionKeys);
			countEventKeys = ConvertStringToList (countkeysListInString, ',');
			for (int count = 0; count < countEventKeys.Count; count++) {
				string prefsData = PlayerPrefs.GetString (countEventKeys[count]);
				resultList.Add(countEventKeys[count],prefsData);
			}
		} else {
			countEventKeys = ConvertStringToList (countkeysListInString, ',');
			for (int count = 0; count < countEventKeys.Count; count++) {
				string prefsData = PlayerPrefs.GetString (countEventKeys[count]);
				resultList.Add(countEventKeys[count],prefsData);
			}
		}
		return resultList;
	}

	/// <summary> Convert string to list of string.</summary>
	/// <param name="_data">Data.</param>
	/// <param name="_seperator">Separator.</param>
	private static List<string> ConvertStringToList(string _data, char _seperator) {
		// Empty entries are dropped, so "a,,b," gives ["a","b"] and an empty string gives an empty
		// list.
		List<string> tempData = new List<string>(_data.Split(new char[] { _seperator }, StringSplitOptions.RemoveEmptyEntries));
		return tempData;
	}

	private static float CalculateAverageData(List<string> _dataList) {
		if (_dataList.Count > 0) {
			float tempResult = 0;
			float tempValue = 0;
			for (int count = 0; count < _dataList.Count; count++) {
				// float.Parse throws on an entry that is not a number.
				tempValue = float.Parse (_dataList[count]);
				tempResult = tempResult + tempValue;
			}
			return (tempResult / _dataList.Count);
		} else {
			return 0;
		}
	}
}
