/*
 * In-game settings panel that shows three volume options (music, effects, audience) with localized
 * titles and current-value labels. On Start it finds its child UI objects, registers
 * UpdateSettingView with SettingManager in place of any earlier handlers, and draws the current
 * values. The increase and decrease entry points take a row index, change the matching SettingData
 * in place and call SettingManager.UpdateSetting, which saves, applies the volume and raises the
 * event that redraws this panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class InGameSettingView : MonoBehaviour
{
    UIAudio uiAudio;

    Text txtSettingTitle;//
    Text txtSettingMusic;//
    Text txtSettingEffect;//
    Text txtSettingAudience;//

    Text txtSettingMusicValue;
    Text txtSettingEffectValue;
    Text txtSettingAudienceValue;

    GameObject settingMusic;
    GameObject settingEffect;
    GameObject settingAudience;

    /// <summary>
    /// Maps a row index to its setting: 0 = VOL_BGM, 1 = VOL_SFX, 2 = VOL_AUD; IncreaseChange and
    /// DecreaseChange take this index.
    /// </summary>
    List<SETTING_TYPE> settingList;

    // Use this for initialization
    void Start()
    {
        InitSettingView();
        SetSettingData();
    }

    void InitSettingView()
    {
        // Needs a scene object named "UIAudio" and children named Setting_Music, Setting_Effect
        // and Setting_Audience, each with a Title text and a Toggle text.
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        settingMusic = transform.FindChild("Setting_Music").gameObject;
        settingEffect = transform.FindChild("Setting_Effect").gameObject;
        settingAudience = transform.FindChild("Setting_Audience").gameObject;

        txtSettingTitle = transform.Find("SettingTitle/TxtGeneralSetting").GetComponent<Text>();
        txtSettingMusic = settingMusic.transform.FindChild("Title").GetComponent<Text>();
        txtSettingEffect = settingEffect.transform.FindChild("Title").GetComponent<Text>();
        txtSettingAudience = settingAudience.transform.FindChild("Title").GetComponent<Text>();

        txtSettingTitle.text = LanguageManager.Instance.GetText("setting_title");
        txtSettingMusic.text = LanguageManager.Instance.GetText("VOL_BGM");
        txtSettingEffect.text = LanguageManager.Instance.GetText("VOL_SFX");
        txtSettingAudience.text = LanguageManager.Instance.GetText("VOL_AUD");
    }

    void SetSettingData()
    {
        settingList = new List<SETTING_TYPE>();
        settingList.Add(SETTING_TYPE.VOL_BGM);
        settingList.Add(SETTING_TYPE.VOL_SFX);
        settingList.Add(SETTING_TYPE.VOL_AUD);

        // Clears every handler previously registered through AddSettingUpdateHandler, so an
        // earlier panel instance no longer receives updates, before this panel subscribes.
        SettingManager.Instance.RemoveSettingUpdateHander();
        SettingManager.Instance.AddSettingUpdateHandler(UpdateSettingView);

        List<SettingData> _saveList = SettingManager.Instance.GetSettingList();
        UpdateSettingView(_saveList);
    }

    /// <summary>
    /// _id must be 0–2 (see settingList); plays the click sound and then steps the value up one
    /// option.
    /// </summary>
    public void IncreaseChange(int _id)
    {
        uiAudio.OnButtonClicked();
        ChangeSetting(_id, true); //true
    }
    public void DecreaseChange(int _id)
    {
        uiAudio.OnButtonClicked();
        ChangeSetting(_id, false); //false
    }

    /// <summary>
    /// Must run after SetSettingData has built settingList; the SettingData is changed in place, so
    /// UpdateSetting saves and broadcasts the new value.
    /// </summary>
    private void ChangeSetting(int _id, bool _state)
    {
        // Setting Data 가져오기!
        SettingData _settingData = SettingManager.Instance.GetSettingDataByType(settingList[_id]);

        // Value 값 변경
        _settingData.ChangeValue(_state);

        // Setting 데이터 업데이트.
        SettingManager.Instance.UpdateSetting(_settingData.GetID());
    }

    /// <summary>
    /// Redraws from whatever list the event passes; types without a row on this panel are only
    /// logged.
    /// </summary>
    public void UpdateSettingView(List<SettingData> _settingList)
    {
        Text txtValue;

        SETTING_TYPE _type;
        for (int i = 0; i < _settingList.Count; ++i)
        {
            _type = SettingController.GetSettingTypeByID(_settingList[i].GetID());

            switch (_type)
            {
                case SETTING_TYPE.VOL_BGM:
                    txtValue = settingMusic.transform.Find("Toggle").GetComponent<Text>();
                    // The option label chosen by the current index is used as a localization key,
                    // not shown directly.
                    txtValue.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
                    break;
                case SETTING_TYPE.VOL_SFX:
                    txtValue = settingEffect.transform.Find("Toggle").GetComponent<Text>();
                    txtValue.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
                    break;
                case SETTING_TYPE.VOL_AUD:
                    txtValue = settingAudience.transform.Find("Toggle").GetComponent<Text>();
                    txtValue.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
                    break;
                default:
                    Debug.Log("Is not String :" + _type);
                    break;
            }
        }
    }
}
