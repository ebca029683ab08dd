/*
 * Holds one setting: its SETTING_TYPE name as the id, a zero-based index of the current choice,
 * and the ordered option labels that the index selects from. ChangeValue steps the index up or
 * down within the label list, and GetValueFromList returns the label at the index after lowering
 * an index past the end. SettingController fills these objects through Init, and views then change
 * them in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingData
{
    string settingID = string.Empty;
    string settingTitle = string.Empty;

    /// <summary>
    /// Zero-based index into settingValueList, also the number stored in PlayerPrefs.
    /// </summary>
    int currentValue = 0;
    /// <summary>
    /// Ordered option labels; Init always assigns a list, using an empty one when given null.
    /// </summary>
    List<string> settingValueList;

    public SettingData()
    {

    }
    
    void Awake()
    {
        settingValueList = new List<string>();
    }

    /// <summary>
    /// Keeps a reference to _list instead of copying it.
    /// </summary>
    public void Init(string _id, int _currentValue, List<string> _list)
    {
        settingID = _id;
        currentValue = _currentValue;

        if(_list != null)
        {
            settingValueList = _list;
        }
        else
        {
            settingValueList = new List<string>();
            Debug.Log("Setting Data : The list is Null!");
        }
    }

    public void SetID(string _id)
    {
        settingID = _id;
    }
    public string GetID()
    {
        return settingID;
    }

    public void SetTitle(string _val)
    {
        settingTitle = _val;
    }
    public string GetTitle()
    {
        return settingTitle;
    }

    public void SetValue(int _val)
    {
        currentValue = _val;
    }
    public int GetValue()
    {
        return currentValue;
    }

    public List<string> GetValueList()
    {
        return settingValueList;
    }

    /// <summary>
    /// An index past the end is lowered to the last label and written back, e.g. index 7 with 5
    /// labels becomes 4.
    /// </summary>
    public string GetValueFromList()
    {
        if(currentValue >= settingValueList.Count)
        {
            currentValue = settingValueList.Count - 1;
        }
        return settingValueList[currentValue];
    }

    /// <summary>
    /// Moves by one and stays within 0 … Count−1: with 5 labels, increasing at 4 stays 4 and
    /// decreasing at 0 stays 0.
    /// </summary>
    public void ChangeValue(bool _state)
    {
        switch (_state)
        {
            case false:
                if (currentValue > 0)
                {
                    currentValue--;
                }
                else
                {
                    currentValue = 0;
                }
                break;
            case true:
                if (currentValue < settingValueList.Count - 1)
                {
                    currentValue++;
                }
                else
                {
                    currentValue = settingValueList.Count - 1;
                }
                break;
        }
    }

    /// <summary>
    /// True only when the index is exactly the last position; IsMinValue below checks for index 0.
    /// </summary>
    public bool IsMaxValue()
    {
        if(currentValue == settingValueList.Count - 1)
        {
            return true;
        }
        return false;
    }

    public bool IsMinValue()
    {
        if(currentValue == 0)
        {
            return true;
        }
        return false;
    }
}
