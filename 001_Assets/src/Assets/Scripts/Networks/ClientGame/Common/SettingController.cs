/*
 * Keeps the game's player options in one static dictionary that maps SETTING_TYPE names to integer
 * option indices, and persists it to PlayerPrefs under the "SettingPrefs" key as a string of
 * "NAME,value|" pairs. InitSettingData parses that string, or seeds the hard-coded defaults and
 * writes them when the key is absent. SaveSettingData copies values from SettingData objects back
 * into the dictionary and rewrites the whole string. GetAllSettingList is what SettingManager
 * calls: it loads the dictionary and the blocked-type list on first use, then builds SettingData
 * objects that pair each stored index with the label names of the matching option enum. Because
 * all state is static, every caller in the process shares the same dictionary.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// Setting 에서 사용되는 유틸리티 클래스
/// </summary>
public class SettingController
{
    /// <summary>
    /// Setting types left out of GetAllSettingList when they are already stored; filled only by
    /// SetUnusedSetting, so that must run before IsBlockedSetting or GetAllSettingList reads it.
    /// </summary>
    static List<SETTING_TYPE> blockedSettingList;

    /// <summary>
    /// In-memory copy of the saved settings: key is a SETTING_TYPE name, value is a zero-based
    /// index into that setting's option labels; null until InitSettingData or SetDefaultSetting()
    /// creates it.
    /// </summary>
    static Dictionary<string, int> settingList; 
    /// <summary>
    /// Last serialized form of settingList, rebuilt from scratch on every save.
    /// </summary>
    static string settingLongKey = string.Empty;

    /// <summary>
    /// Default indices used by both SetDefaultSetting overloads, one per setting type.
    /// </summary>
    static int languageSetting = 0;
    static int cameraSetting = 0;
    static int qualitySetting = 1;
    static int ballSetting = 1;
    static int assistSetting = 1;
    static int tapControlSetting = 0;
    static int volSFXSetting = 3;
    static int volBGMSetting = 3;
    static int volAudSetting = 3;
    static int volCommSetting = 3;

    static int minVolValue = 0;
    static int maxVolValue = 5;

    /// <summary>
    /// Rebuilds the blocked list from scratch, so calling it again does not add duplicates.
    /// </summary>
    public static void SetUnusedSetting()
    {
        blockedSettingList = new List<SETTING_TYPE>();
        blockedSettingList.Add(SETTING_TYPE.LANGUAGE);
        blockedSettingList.Add(SETTING_TYPE.VOL_COMM);
        blockedSettingList.Add(SETTING_TYPE.QUALITY);
    }

    /// <summary>
    /// Scans the whole list without stopping early; the result is true if any entry equals _type.
    /// </summary>
    public static bool IsBlockedSetting(SETTING_TYPE _type)
    {
        bool _isBlocked = false;

        for(int i = 0; i < blockedSettingList.Count; ++i)
        {
            if(blockedSettingList[i] == _type)
            {
                _isBlocked = true;
            }
        }
        return _isBlocked;
    }

    /// <summary>
    /// PlayerPrefs Setting Data 를 초기화 해준다.
    /// </summary>
    public static void InitSettingData()
    {
        // A fresh dictionary replaces whatever was loaded before, so a reload drops values that
        // were set in memory but never saved.
        settingList = new Dictionary<string, int>();

        // Setting Key 값이 존재할 경우.
        if (PlayerPrefs.HasKey("SettingPrefs"))
        {
            // Format is "KEY,value|KEY,value|"; the trailing '|' yields an empty segment that
            // RemoveEmptyEntries discards.
            settingLongKey = PlayerPrefs.GetString("SettingPrefs");

            foreach (string keyString in settingLongKey.Split(new char[]{ '|' },
                StringSplitOptions.RemoveEmptyEntries))
            {
                // Each segment must be "key,integer": a segment without a comma leaves _data[1]
                // out of range, and int.Parse throws on a non-integer value.
                string[] _data = keyString.Split(new char[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
                // 존재하는 세팅 키일 경우 값을 입력, 중복될 경우를 검색.
                if(settingList.ContainsKey(_data[0]))
                {
                    // If the same key appears twice in the stored string, the later value wins.
                    settingList[_data[0]] = int.Parse(_data[1]);
                }
                else
                {
                    settingList.Add(_data[0], int.Parse(_data[1]));
                }
            }
        }
        else
        {
            // First run: seeds every type with its default and writes it at once, so the next
            // launch takes the HasKey branch.
            SetDefaultSetting();
            SaveSettingToPlayerPrefs();
        }
    }

    /// <summary>
    /// Only keys that already exist in settingList are updated, so settingList must be loaded
    /// first, and unknown ids in _saveList are dropped silently. A null list neither changes nor
    /// saves anything.
    /// </summary>
    public static void SaveSettingData(List<SettingData> _saveList)
    {
        // PlayerPrefs Save Setting :: Dictionary 구조를 가지는 settingList 로 데이터 Key 값을 가지고 있기에, setting List 저장부터 수행해준다.
        if (_saveList != null)
        {
            // 설정값들의 데이터 값을 업데이트.
            foreach (SettingData data in _saveList)
            {
                string _id = data.GetID();
                int _value = data.GetValue();

                // Unknown ids fall through without an error, so a SettingData can only change a
                // setting whose key was loaded or seeded.
                if (settingList.ContainsKey(data.GetID()))
                {
                    settingList[_id] = _value;
                }
            }
            // Setting PlayerPrefs 파일에 저장.
            SaveSettingToPlayerPrefs();
        }
    }

    /// <summary>
    /// 초기에 디폴트 데이터를 넣어 준다.
    /// </summary>
    public static void SetDefaultSetting()
    {
        // Replaces the dictionary entirely with all ten default entries and does not save; the
        // caller must call SaveSettingToPlayerPrefs to persist them.
        settingList = new Dictionary<string, int>();
        settingList.Add(SETTING_TYPE.LANGUAGE.ToString(), languageSetting);
        settingList.Add(SETTING_TYPE.CAMERA.ToString(), cameraSetting);
        settingList.Add(SETTING_TYPE.QUALITY.ToString(), qualitySetting);
        settingList.Add(SETTING_TYPE.BALL_SPEED.ToString(), ballSetting);
        settingList.Add(SETTING_TYPE.ASSIST.ToString(), assistSetting);
        settingList.Add(SETTING_TYPE.TAPCONTROL.ToString(), tapControlSetting);
        settingList.Add(SETTING_TYPE.VOL_SFX.ToString(), volSFXSetting);
        settingList.Add(SETTING_TYPE.VOL_BGM.ToString(), volBGMSetting);
        settingList.Add(SETTING_TYPE.VOL_AUD.ToString(), volAudSetting);
        settingList.Add(SETTING_TYPE.VOL_COMM.ToString(), volCommSetting);
    }
    
    /// <summary>
    /// 설정리스트에 설정 키에 맞는 디폴트값을 넣어준다.
    /// </summary>
    public static void SetDefaultSetting(string _type)
    {
        // Adds the default for one type to the existing dictionary; Enum.Parse throws if _type is
        // not a SETTING_TYPE name. Nothing happens when settingList is null.
        SETTING_TYPE _settingType = GetSettingTypeByID(_type);

        if(settingList != null)
        {
            switch(_settingType)
            {
                case SETTING_TYPE.LANGUAGE:
                    settingList.Add(SETTING_TYPE.LANGUAGE.ToString(), languageSetting);
                    break;
                case SETTING_TYPE.CAMERA:
                    settingList.Add(SETTING_TYPE.CAMERA.ToString(), cameraSetting);
                    break;
                case SETTING_TYPE.QUALITY:
                    settingList.Add(SETTING_TYPE.QUALITY.ToString(), qualitySetting);
                    break;
                case SETTING_TYPE.BALL_SPEED:
                    settingList.Add(SETTING_TYPE.BALL_SPEED.ToString(), ballSetting);
                    break;
                case SETTING_TYPE.ASSIST:
                    settingList.Add(SETTING_TYPE.ASSIST.ToString(), assistSetting);
                    break;
                case SETTING_TYPE.TAPCONTROL:
                    settingList.Add(SETTING_TYPE.TAPCONTROL.ToString(), tapControlSetting);
                    break;
                case SETTING_TYPE.VOL_SFX:
                    settingList.Add(SETTING_TYPE.VOL_SFX.ToString(), volSFXSetting);
                    break;
                case SETTING_TYPE.VOL_BGM:
                    settingList.Add(SETTING_TYPE.VOL_BGM.ToString(), volBGMSetting);
                    break;
                case SETTING_TYPE.VOL_AUD:
                    settingList.Add(SETTING_TYPE.VOL_AUD.ToString(), volAudSetting);
                    break;
                case SETTING_TYPE.VOL_COMM:
                    settingList.Add(SETTING_TYPE.VOL_COMM.ToString(), volCommSetting);
                    break;
            }
        }
    }

    /// <summary>
    /// PlayerPrefs 에 SettingLongKey 값을 저장한다.
    /// </summary>
    public static void SaveSettingToPlayerPrefs()
    {
        // The whole string is rebuilt from the dictionary, e.g. CAMERA=0 and QUALITY=1 produce
        // "CAMERA,0|QUALITY,1|" (in the dictionary's enumeration order).
        settingLongKey = string.Empty;
        foreach (KeyValuePair<string, int> pair in settingList)
        {
            settingLongKey += pair.Key + "," + pair.Value + "|";
        }
        // PlayerPrefs.Save writes to disk right away instead of waiting for the application to
        // quit.
        PlayerPrefs.SetString("SettingPrefs", settingLongKey);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Changes only the in-memory value and does not persist it; unknown keys are logged and
    /// ignored.
    /// </summary>
    public static void SetSettingByType(string _type, int _val)
    {
        if(settingList != null)
        {
            if(settingList.ContainsKey(_type))
            {
                settingList[_type] = _val;
            }
            else
            {
                Debug.Log("There are no setting key for this type!");
            }
        }
    }

    /// <summary>
    /// 설정에 필요한 리스트를 가져온다. List<SettingData)
    /// </summary>
    public static List<SettingData> GetAllSettingList()
    {
        // Every SETTING_TYPE member is visited in enum value order, so the returned list follows
        // that order.
        List<SETTING_TYPE> _typeList = GetEnumToList<SETTING_TYPE>();

        List<SettingData> _list = new List<SettingData>();

        SettingData _settingData;
        string _id = string.Empty;
        int _curValue = 0;
        int _defaultValue = 0;

        // setting 데이터 초기화.
        if(settingList == null)
        {
            // Lazy first load: reads or seeds the stored settings, then fills the blocked list
            // that the loop below needs.
            InitSettingData();
            SetUnusedSetting();
        }

        for (int i = 0; i < _typeList.Count; ++i)
        {
            _settingData = new SettingData();
            _id = _typeList[i].ToString();

            // 읽어 들인 데이터가 SettingList 에 존재할 경우 => 데이터 삽입.
            if(settingList.ContainsKey(_id))
            {
                // Types that are blocked and already stored produce no SettingData, so they are
                // missing from the list that SettingManager and the views receive.
                if (!blockedSettingList.Contains(_typeList[i]))
                {

                    // The stored number is an index into the label list passed to Init; for
                    // example, a stored 2 with labels {A,B,C} selects "C".
                    _curValue = settingList[_id];

                    // Each type is paired with the enum whose member names act as its option
                    // labels; the toggle and volume types share label enums.
                    switch (_typeList[i])
                    {
                        case SETTING_TYPE.LANGUAGE:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_LANGUAGE>());
                            break;
                        case SETTING_TYPE.CAMERA:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_CAMERA>());
                            break;
                        case SETTING_TYPE.QUALITY:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_QUALITY>());
                            break;
                        case SETTING_TYPE.BALL_SPEED:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_SPEED>());
                            break;
                        case SETTING_TYPE.ASSIST:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_TOGGLE>());
                            break;
                        case SETTING_TYPE.TAPCONTROL:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_TOGGLE>());
                            break;
                        case SETTING_TYPE.VOL_SFX:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                            break;
                        case SETTING_TYPE.VOL_BGM:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                            break;
                        case SETTING_TYPE.VOL_AUD:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                            break;
                        case SETTING_TYPE.VOL_COMM:
                            _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                            break;
                    }
                    _list.Add(_settingData);
                }
            }
            else
            {
                // Handles a type that is missing from the stored string, such as one added to
                // SETTING_TYPE after the data was first saved.
                Debug.Log("Setting List did not have the " + _id + " data!");
                // Adds that type's default and saves at once, so later loads find the key.
                SetDefaultSetting(_id);
                SaveSettingToPlayerPrefs();

                // After SetDefaultSetting(_id) the key normally exists, so _curValue picks up the
                // default just added.
                if (settingList.ContainsKey(_id))
                {
                    _curValue = settingList[_id];
                }

                _settingData = new SettingData();

                // The type is parsed back from _id; the label mapping is the same as in the branch
                // above.
                switch (GetSettingTypeByID(_id))
                {
                    case SETTING_TYPE.LANGUAGE:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_LANGUAGE>());
                        break;
                    case SETTING_TYPE.CAMERA:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_CAMERA>());
                        break;
                    case SETTING_TYPE.QUALITY:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_QUALITY>());
                        break;
                    case SETTING_TYPE.BALL_SPEED:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_SPEED>());
                        break;
                    case SETTING_TYPE.ASSIST:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_TOGGLE>());
                        break;
                    case SETTING_TYPE.TAPCONTROL:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_TOGGLE>());
                        break;
                    case SETTING_TYPE.VOL_SFX:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                        break;
                    case SETTING_TYPE.VOL_BGM:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                        break;
                    case SETTING_TYPE.VOL_AUD:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                        break;
                    case SETTING_TYPE.VOL_COMM:
                        _settingData.Init(_id, _curValue, GetEnumToStringList<SETTING_VOLUME>());
                        break;
                }
                _list.Add(_settingData);
            }
        }
        return _list;
    }

    /// <summary>
    /// Enum.GetValues returns the members sorted by their underlying value, and the list keeps that
    /// order.
    /// </summary>
    public static List<T> GetEnumToList<T>()
    {
        T[] array = System.Enum.GetValues(typeof(T)) as T[];
        List<T> list = new List<T>(array);

        array = null;

        return list;
    }

    /// <summary>
    /// Label names come in the same value order as GetValues, so an integer index i maps to the
    /// i-th member name.
    /// </summary>
    public static List<string> GetEnumToStringList<T>()
    {
        T[] array = System.Enum.GetValues(typeof(T)) as T[];
        List<T> list = new List<T>(array);
        List<string> stringList = new List<string>();
        foreach (var item in list)
        {
            stringList.Add(item.ToString());
        }
        list.Clear();

        return stringList;
    }

    /// <summary>
    /// Returns the name at index _val, e.g. with names {OFF,ON} _val 1 gives "ON"; an index outside
    /// the name array throws.
    /// </summary>
    public static string GetSettingValueFromType<T>(int _val)
    {
        string[] _strVal = Enum.GetNames(typeof(T));
        Debug.Log(_strVal[_val].ToString());

        return _strVal[_val].ToString();
    }

    /// <summary>
    /// setting manager 에서 사용함.
    /// Enum 타입으로 변경 후 Get함수로 type 을 반환해준다.
    /// </summary>
    /// <param name="_id">string type ex : SettingView.SETTING_LANGUAGE</param>
    public static SETTING_TYPE GetSettingTypeByID(string _id)
    {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not a
        // SETTING_TYPE member.
        SETTING_TYPE _type = (SETTING_TYPE)System.Enum.Parse(typeof(SETTING_TYPE), _id);
        return _type;
    }
}
