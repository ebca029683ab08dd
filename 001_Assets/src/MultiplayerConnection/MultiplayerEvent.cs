using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Make sure that when MultiplayerEvent, using check function collaboratively
/// </summary>
public class MultiplayerEvent : MonoBehaviour
{
    private Hashtable playerHash;
    private List<MultiplayerEventType> registeredEvents;


    /// <summary>
    /// Players are keyed 1 to _maxPlayer, and each starts with every listed event set to false.
    /// Player ID 0 is reserved to mean all players.
    /// </summary>
    public MultiplayerEvent(int _maxPlayer, List<MultiplayerEventType> eventList)
    {
        playerHash = new Hashtable();

        for (int i = 1; i <= _maxPlayer; i++)
        {
            Hashtable _playerSwitchHash = new Hashtable();
            for (int y = 0; y < eventList.Count; y++)
            {
                _playerSwitchHash.Add(eventList[y], false);
            }

            playerHash.Add(i, _playerSwitchHash);   // id 1, switch
        }
    }

    /// <summary>
    /// To control some datas that is vital to trigger all connection complete
    /// </summary>
    private bool GetPresetCore(int playerID)
    {
        Hashtable hash = playerHash[playerID] as Hashtable;

        // Only events whose bits overlap PRESET (194) count here. A player with none of them
        // registered reports true.
        foreach (MultiplayerEventType t in hash.Keys)
        {
            // Make sure all event is ready
            if ((((int)(MultiplayerEventType.PRESET)) & ((int)t)) != 0 && (bool)hash[t] == false)
            {
                return false;
            }
        }

        return true;
    }

    private bool GetReadyCore(int playerID, MultiplayerEventType type)
    {
        bool result = false;

        switch (type)
        {
            // Asking for PRESET evaluates the combined check. Any other type reads its own flag,
            // and a type missing from eventList unboxes null and throws.
            case MultiplayerEventType.PRESET:
                result = GetPresetCore(playerID);
                break;

            default:
                Hashtable _playerHash = playerHash[playerID] as Hashtable;
                result = (bool)_playerHash[type];
                break;
        }
        
        return result;
    }

    private void SetReadyCore(int playerID, MultiplayerEventType type, bool state)
    {
        Hashtable _playerHash = playerHash[playerID] as Hashtable;
        _playerHash[type] = state;
    }

    public bool GetPlayerReady(int playerID, MultiplayerEventType type)
    {
        bool result = false;

        // If player id is equal to zero will trigger all player check
        if (playerID == 0)
        {
            // With no players the loop never runs, so the result stays false.
            for (int i = 1; i <= playerHash.Count; i++)
            {
                if (GetReadyCore(i, type) == false)
                {
                    result = false;
                    break;
                }

                result = true;
            }
        }
        else
        {
            result = GetReadyCore(playerID, type);
        }

        return result;
    }

    public void SetPlayerReady(int playerID, MultiplayerEventType type, bool state)
    {
        // If player id is equal to zero will trigger all player set
        if (playerID == 0)
        {
            // ID 0 writes the state to every player.
            for (int i = 1; i <= playerHash.Count; i++)
            {
                SetReadyCore(i, type, state);
            }
        }
        else
        {
            SetReadyCore(playerID, type, state);
        }
    }

    public int GetPlayerCount()
    {
        return playerHash.Count;
    }
}
