/*
 * Holds the runtime list of SettingData objects and keeps it in step with PlayerPrefs and the
 * audio channels. On first access to Instance it creates a persistent GameObject, and Awake on
 * that object loads the list through SettingController.GetAllSettingList. When a view changes a
 * value, UpdateSetting saves the whole list, pushes volume changes to AudioManager and then raises
 * OnSettingDataUpdate so that registered views redraw. Handlers added through
 * AddSettingUpdateHandler are also recorded in a list, so RemoveSettingUpdateHander can detach all
 * of them at once.
 */
using UnityEngine;
using System.Collections.Generic;


public class SettingManager : MonoBehaviour
{
    private static SettingManager instance = null;
    /// <summary>
    /// Lazy singleton: the first access builds "~SettingManager", and that object survives scene
    /// loads.
    /// </summary>
    public static SettingManager Instance
    {
        get
        {
            // If there is not a manager attached, add the component to the current GameObject
            if (instance == null)
            {
                GameObject smManager = new GameObject("~SettingManager");
                smManager.AddComponent<SettingManager>();
                // AddComponent runs Awake synchronously, while instance is still null, so
                // InitSetting has already filled settingList before this assignment.
                instance = smManager.GetComponent<SettingManager>();

                //If I am the first instance, make me the Singleton
                DontDestroyOnLoad(instance.gameObject);
            }
            //Return the Singleton
            return instance;
        }
    }

    public SettingController settingController;

    private bool isSettingViewDisplayed = false;
    public List<SettingData> settingList;

    /// <summary>
    /// Callback type for listeners; each one receives the full current list, not only the setting
    /// that changed.
    /// </summary>
    public delegate void MySettingDataUpdate(List<SettingData> _dataList);
    public event MySettingDataUpdate OnSettingDataUpdate;

    /// <summary>
    /// Mirrors the handlers added through AddSettingUpdateHandler so RemoveSettingUpdateHander
    /// knows what to detach; created in InitSetting.
    /// </summary>
    List<MySettingDataUpdate> eventHandlerList;

    /// <summary>
    /// Turns a stored volume index into a 0–1 channel volume, e.g. index 3 × 0.2 = 0.6 and index 5
    /// gives 1.0.
    /// </summary>
    float volumeRatio = 0.2f;
    void Awake()
    {
        // Make the Singleton Instance
        if (instance != null)
        {
            // A second SettingManager in a scene is destroyed once the singleton exists.
            Destroy(gameObject);
        }
        else
        {
            InitSetting();
        }
    }

    /// <summary>
    /// Resets the handler list as well, so handlers that were registered earlier are no longer
    /// tracked for RemoveSettingUpdateHander.
    /// </summary>
    public void InitSetting()
    {
        settingList = SettingController.GetAllSettingList();
        eventHandlerList = new List<MySettingDataUpdate>();
    }

    public List<SettingData> GetSettingList()
    {
        return settingList;
    }

    /// <summary>
    /// The order matters: persist first, then apply audio, then notify listeners so that they
    /// redraw from the saved state.
    /// </summary>
    public void UpdateSetting(string _id)
    {
        // The SettingData objects were already changed in place by the caller; this only writes
        // them back to PlayerPrefs.
        SettingController.SaveSettingData(settingList);
        ProcessSettingChanges(_id);
        // Raises the event directly; at least one handler must be subscribed before this is
        // called.
        OnSettingDataUpdate(settingList);
    }

    private void ProcessSettingChanges(string _id)
    {
        // Only the three volume types cause an immediate side effect; other types are just saved
        // and broadcast.
        SETTING_TYPE _settingType = SettingController.GetSettingTypeByID(_id);
        SettingData _data = GetSettingDataByType(_settingType);

        switch(_settingType)
        {
            case SETTING_TYPE.VOL_SFX:
            case SETTING_TYPE.VOL_BGM:
            case SETTING_TYPE.VOL_AUD:
                ChangeVolumeSetting(_settingType, _data.GetValue());
                break;
        }
    }

    /// <summary>
    /// Applies all stored volumes to the audio channels, e.g. at startup; uses the same channel
    /// grouping as ChangeVolumeSetting.
    /// </summary>
    public void InitVolumeSetting()
    {
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_BGM) * volumeRatio, ChannelType.MUSICPLAYER);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_BGM) * volumeRatio, ChannelType.BACKGROUND);

        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_SFX) * volumeRatio, ChannelType.EFFECTS1);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_SFX) * volumeRatio, ChannelType.EFFECTS2);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_SFX) * volumeRatio, ChannelType.EFFECTS3);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_SFX) * volumeRatio, ChannelType.UI);

        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_AUD) * volumeRatio, ChannelType.ENVIRONMENT_1);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_AUD) * volumeRatio, ChannelType.ENVIRONMENT_2);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_AUD) * volumeRatio, ChannelType.ENVIRONMENT_BG);
        AudioManager.instance.SetVolume(Instance.GetSettingValue(SETTING_TYPE.VOL_AUD) * volumeRatio, ChannelType.ENVIRONMENT_SUPERSHOT);
    }

    /// <summary>
    /// BGM drives the background and music player channels, SFX drives the three effect channels
    /// and UI, and audience drives the four environment channels.
    /// </summary>
    void ChangeVolumeSetting(SETTING_TYPE _type, int _val)
    {
        float _changedVal = 0f;

        _changedVal = _val * volumeRatio;
        switch (_type)
        {
            case SETTING_TYPE.VOL_AUD:
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.ENVIRONMENT_1);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.ENVIRONMENT_2);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.ENVIRONMENT_BG);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.ENVIRONMENT_SUPERSHOT);
                break;
            case SETTING_TYPE.VOL_BGM:
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.BACKGROUND);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.MUSICPLAYER);
                break;
            case SETTING_TYPE.VOL_SFX:
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.EFFECTS1);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.EFFECTS2);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.EFFECTS3);
                AudioManager.GetInstance().SetVolume(_changedVal, ChannelType.UI);
                break;
        }
    }

    public void SaveSetting()
    {
        SettingController.SaveSettingData(settingList);
    }

    /// <summary>
    /// Returns a value adjusted for display or use; when no SettingData matches it returns 0 and
    /// logs the fact.
    /// </summary>
    public int GetSettingValue(SETTING_TYPE _type)
    {
        SettingData _settingData = null;
        _settingData = GetSettingDataByType(_type);

        // 출력 셋팅 값을 수정, 기본값이 0이기에 1을 더해줌.
        int _finVal = 0;
        if (_settingData != null)
        {
            switch (_type)
            {
                case SETTING_TYPE.LANGUAGE:
                case SETTING_TYPE.CAMERA:
                case SETTING_TYPE.QUALITY:
                   // These three are stored as zero-based indices, so stored 0 becomes 1.
                   _finVal = _settingData.GetValue() + 1;
                    break;
                case SETTING_TYPE.BALL_SPEED:
                case SETTING_TYPE.ASSIST:
                case SETTING_TYPE.TAPCONTROL:
                case SETTING_TYPE.VOL_SFX:
                case SETTING_TYPE.VOL_BGM:
                case SETTING_TYPE.VOL_AUD:
                    // Other types are returned as stored; a type listed in neither group, such as
                    // VOL_COMM, leaves the result at 0.
                    _finVal = _settingData.GetValue();
                    break;
            }
        }
        else
        {
            Debug.Log("Setting Data is Null!");
        }

        return _finVal;
    }

    /// <summary>
    /// 설정 타입이 여러개일 경우 Type 값을 파라미터로 넘겨받아 각 타입에 맞는 데이터를 출력해줌.
    /// </summary>
    public SettingData GetSettingDataByType(SETTING_TYPE _type)
    {
        string _typeStr = _type.ToString();

        SettingData _data = null;

        // Linear scan of the whole list; returns the last match, or null when the type is not in
        // the list (for example a blocked type).
        foreach (SettingData data in settingList)
        {
            if (data.GetID() == _typeStr)
            {
                _data = data;
            }
        }
        return _data;
    }

    public void AddSettingUpdateHandler(MySettingDataUpdate _handler)
    {
        // Removing first keeps a handler from being subscribed twice when the same view registers
        // again.
        OnSettingDataUpdate -= _handler;
        OnSettingDataUpdate += _handler;

        // The tracking list, unlike the event, can hold the same handler more than once; removing
        // an absent handler from the event does nothing.
        eventHandlerList.Add(_handler);
    }

    /// <summary>
    /// Detaches every handler added through AddSettingUpdateHandler, whichever object registered
    /// it, and empties the tracking list.
    /// </summary>
    public void RemoveSettingUpdateHander()
    {
        for (int i = 0; i < eventHandlerList.Count; ++i)
        {
            OnSettingDataUpdate -= eventHandlerList[i];
        }
        eventHandlerList.Clear();
    }
}
