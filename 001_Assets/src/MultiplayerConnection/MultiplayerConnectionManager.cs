/*
 * Routes all multiplayer work through one backend component, chosen from the game data's mode.
 * ONLINE adds a Photon-based connection and LAN a NetworkView-based one, both on the manager's own
 * GameObject. ConnectServer must run before rooms are created or joined and before messages are
 * broadcast. Backend callbacks and timeout checks in Update come back through SendMonoMessage,
 * which calls each MultiplayerMessage name as a method on registered or discovered GameObjects.
 * RPC and RegisterRPC translate the shared RPC targets into whichever network view the current
 * mode uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galretix.Framework;
using Galretix.Framework.Util;
using System;

#region Multiplayer enum define

/// <summary>
/// Decides in SetMode which backend component is created; ONLINE is also the default of an unset
/// mode field.
/// </summary>
public enum MultiplayerMode
{
    ONLINE = 0,
    LAN
}

/// <summary>
/// Backend-neutral RPC targets; Server becomes Photon's MasterClient in online mode and
/// RPCMode.Server on LAN.
/// </summary>
public enum MultiplayerRPC
{
    All = 0,
    AllBuffered,
    Others,
    OthersBuffered,
    Server
}

/// <summary>
/// Each member name is used verbatim as the method name passed to SendMessage, so receivers must
/// declare methods with exactly these names.
/// </summary>
public enum MultiplayerMessage
{
    // Event from callback
    // If you wish to modify the message that being sent by MultiplayerConnectionManager, You MUST modify the received name below as same too.
    // NOTE: MESSAGE THAT START WITH OnMultiplayer** ARE CALLBACK AND THE MESSAGE THE START WITH OnLogger** ARE CALLBACK FROM MULTIPLAYERLOGGER

    // Callback status
    OnMultiplayerInitialized,
    OnMultiplayerInitFailed,
    OnMultiplayerServerConnected,
    OnMultiplayerServerDisconnected,
    OnMultiplayerFailedConnect,
    OnMultiplayerCreateRoom,
    OnMultiplayerCloseRoom,
    OnMultiplayerLeftRoom,
    OnMultiplayerJoinRoom,
    OnMultiplayerPlayerDisconnected,
    /// <summary>
    /// The three timeout messages are raised only by Update, each at most once per timeout run.
    /// </summary>
    OnMultiplayerTimeOutLevel1,
    OnMultiplayerTimeOutLevel2,
    OnMultiplayerTimeOutLevel3,

    // Lagtime status
    OnLoggerLagTimeMaxLevel1,      //if lagtime counter reach your max level.
    OnLoggerLagTimeMaxLevel2,     //if lagtime counter reach your communicate level.
    OnLoggerLagTimeMaxLevel3,     //if lagtime counter reach your disconnect level.  
}

public enum MultiplayerEventType
{
    /// <summary>
    /// Single-bit flags, so several types can be tested with one mask.
    /// </summary>
    LOAD_LEVEL          = 1 << 1,
    INSTALL_STAGE       = 1 << 2,

    /// <summary>
    /// Mask value is 192 | 2 = 194, which covers PLAYERMODEL (64), LOADGAME (128) and LOAD_LEVEL
    /// (2) together.
    /// </summary>
    PRESET              = 3 << 6 | LOAD_LEVEL,   // Load Level Mask
    PLAYERMODEL         = 1 << 6,
    LOADGAME            = 1 << 7,

    PLAYERID            = 1 << 3,
    PLAYERTYPE          = 1 << 4,
    STADIUM             = 1 << 5,
    STARTER             = 1 << 8,
    PLAYERSTATE         = 1 << 9,
    SWIPE               = 1 << 10,
    TAPSTART            = 1 << 11,
    HITBALL             = 1 << 12,
    HITNET              = 1 << 13,
    CROSSUNDERNET       = 1 << 14,
    TOUCHGROUND         = 1 << 15,
    AREACHECKER         = 1 << 16,
    ROUNDOVER           = 1 << 17,
    SUPERSHOT           = 1 << 18,
}
#endregion

/// <summary>
/// Holds connection settings and the timeout state, and owns the single active backend component.
/// </summary>
public class MultiplayerConnectionManager : Singleton<MultiplayerConnectionManager>
{
    #region Multiplayer parameters
    //Mandatory 
    private string gameVersion = "DefaultMultiplayer-0.1";
    /// <summary>
    /// Only returned in online mode; the GameAppID getter hides it otherwise.
    /// </summary>
    private string gameAppID = string.Empty;
    private string gameServer = string.Empty;
    private int port = 25002;
    private bool isDebug = true;
    #endregion

    private MultiplayerMode mode;

    private bool isInit;
    private bool isTimeout;

    /// <summary>
    /// Thresholds in seconds of unscaled time, kept in strictly rising order by the TimeOutLevel
    /// setters.
    /// </summary>
    private float timeOutLevel1 = 1.8f;
    private float timeOutLevel2 = 30.0f;
    private float timeOutLevel3 = 45.0f;
    private float timeOutStart;
    private float timeOutCurrent;
    /// <summary>
    /// Counts how many timeout levels have fired in the current run (0 to 3), so each level fires
    /// once.
    /// </summary>
    private int timeOutLevel;

    /// <summary>
    /// Stays null until the MessagesList getter is read; while null, broadcasts go to every
    /// GameObject carrying a MonoBehaviour.
    /// </summary>
    private HashSet<GameObject> messagesList;  //Set of objects that receive the multiplayer messages

    private MultiplayerConnection multiPlayerConnection;
    /// <summary>
    /// Maps each MultiplayerRPC to a two-slot array: index 0 is the Photon target and index 1 the
    /// NetworkView RPCMode.
    /// </summary>
    private Dictionary<Enum, Enum[]> enumMapping;

    public MultiplayerConnectionManager()
    {
    }

    #region Unit function
    /// <summary>
    /// Builds the RPC table before creating the backend, since RPC needs the table through
    /// ConvertRPC. A game mode other than ONLINE or LAN creates no backend here.
    /// </summary>
    public void Awake()
    {
        enumMapping = new Dictionary<Enum, Enum[]>();
        // Enum MultiplayerRPC map [0] = PhotonRPC [1] = NetworkRPC 
        enumMapping.Add(MultiplayerRPC.All, new Enum[2] { PhotonTargets.All, RPCMode.All });
        enumMapping.Add(MultiplayerRPC.AllBuffered, new Enum[2] { PhotonTargets.AllBuffered, RPCMode.AllBuffered });
        enumMapping.Add(MultiplayerRPC.Others, new Enum[2] { PhotonTargets.Others, RPCMode.Others });
        enumMapping.Add(MultiplayerRPC.OthersBuffered, new Enum[2] { PhotonTargets.OthersBuffered, RPCMode.OthersBuffered });
        enumMapping.Add(MultiplayerRPC.Server, new Enum[2] { PhotonTargets.MasterClient, RPCMode.Server });

        switch(DataManager.Instance.GetGameData().MGameMode)
        {
            case GameMode.ONLINE:
                SetMode(MultiplayerMode.ONLINE);
                break;

            case GameMode.LAN:
                SetMode(MultiplayerMode.LAN);
                break;
       }
    }

    #endregion

    #region public property function

    public string GameVersion
    {
        get
        {
            return gameVersion;
        }
    }

    public string GameServer
    {
        get
        {
            return gameServer;
        }
    }

    /// <summary>
    /// Logs a warning and returns an empty string outside online mode instead of the stored ID.
    /// </summary>
    public string GameAppID
    {
        get
        {
            if(mode != MultiplayerMode.ONLINE)
            {
                Debug.LogWarning("GameAppID only available at online mode");
                return string.Empty;
            }

            return gameAppID;
        }
    }

    public int Port
    {
        get
        {
            return port;
        }
    }

    public int MaxPlayer
    {
        get
        {
            return GetMaxPlayer();
        }
    }

    public int JoinedPlayer
    {
        get
        {
            return GetJoinedPlayer();
        }
    }

    public int PlayerID
    {
        get
        {
            return GetPlayerID();
        }
    }

    public bool Master
    {
        get
        {
            return GetMaster();
        }
    }

    public MultiplayerMode Mode
    {
        get
        {
            return mode;
        }

        set
        {
            SetMode(value);
        }
    }

    /// <summary>
    /// Setting any value restarts the timer and clears the fired levels first, so turning the
    /// timeout on always counts from that moment.
    /// </summary>
    public bool TimeOut
    {
        get
        {
            return isTimeout;
        }

        set
        {
            ResetTimeOut();
            isTimeout = value;
        }
    }

    public float TimeOutLevel1
    {
        get
        {
            return timeOutLevel1;
        }

        set
        {
            // Each setter rejects a value that would break level1 < level2 < level3. With the
            // defaults 1.8, 30 and 45, setting level 2 to 50 is refused because 50 >= 45.
            if (value >= timeOutLevel2 || value >= timeOutLevel3)
            {
                Debug.LogError("Timeout level 1 must set lower than other level");
                return;
            }

            timeOutLevel1 = value;
        }
    }

    public float TimeOutLevel2
    {
        get
        {
            return timeOutLevel2;
        }

        set
        {
            if (value <= timeOutLevel1 || value >= timeOutLevel3)
            {
                Debug.LogError("Timeout level 2 must set between the level");
                return;
            }

            timeOutLevel2 = value;
        }
    }

    public float TimeOutLevel3
    {
        get
        {
            return timeOutLevel3;
        }

        set
        {
            if (value <= timeOutLevel1 || value <= timeOutLevel2)
            {
                Debug.LogError("Timeout level 3 must set over than other level");
                return;
            }

            timeOutLevel3 = value;
        }
    }

    /// <summary>
    /// Reading this creates the set, and from then on broadcasts go only to its members, so an
    /// empty set means no object receives messages.
    /// </summary>
    public HashSet<GameObject> MessagesList
    {
        get
        {
            if (messagesList == null)
            {
                messagesList = new HashSet<GameObject>();
            }

            return messagesList;
        }
    }
    #endregion

    #region public function

    /// <summary>
    /// Each check needs the previous level to have fired, and the checks run in order within one
    /// call. If 31 s have passed at the first check, level 1 and level 2 both fire in that frame,
    /// and level 3 waits for 45 s.
    /// </summary>
    public void Update()
    {
        // Count the timeout counter
        if(isTimeout)
        {
            timeOutCurrent = Time.unscaledTime - timeOutStart;
            if(timeOutCurrent >= timeOutLevel1 && timeOutLevel == 0)
            {
                SendMonoMessage(MultiplayerMessage.OnMultiplayerTimeOutLevel1);
                timeOutLevel++;
            }

            if (timeOutCurrent >= timeOutLevel2 && timeOutLevel == 1)
            {
                SendMonoMessage(MultiplayerMessage.OnMultiplayerTimeOutLevel2);
                timeOutLevel++;
            }

            if (timeOutCurrent >= timeOutLevel3 && timeOutLevel == 2)
            {
                SendMonoMessage(MultiplayerMessage.OnMultiplayerTimeOutLevel3);
                timeOutLevel++;
            }
        }
    }

    public void ConnectServer(int _port, string _gameVersion)
    {
        // Calls the full overload with an empty server address and app ID.
        ConnectServer(string.Empty, _port, _gameVersion, string.Empty);
    }

    public void ConnectServer(string _server, int _port, string _gameVersion, string _gameAppID)
    {
        // Set before the backend call, so the manager counts as initialized whether or not the
        // connection later succeeds.
        isInit = true;

        gameServer = _server;
        port = _port;
        gameVersion = _gameVersion;
        gameAppID = _gameAppID;

        // The backend takes the app ID before the game version, unlike this method's own parameter
        // order.
        multiPlayerConnection.ConnectServer(_server, port, gameAppID, gameVersion);
    }

    public void Disconnect()
    {
        // Disconnecting the backend first matters because destroying the GameObject also removes
        // the backend component attached to it.
        InitState();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Needs a prior ConnectServer; otherwise logs an error and does nothing. CloseRoom, LeftRoom
    /// and GetRoomList have no such check.
    /// </summary>
    public void CreateRoom(string _roomName, int _maxPlayer, Hashtable _customProperties)
    {
        if (!isInit)
        {
            Debug.LogError("You haven't initialize the server yet, please preset ConnectSever once.");
            return;
        }

        multiPlayerConnection.CreateRoom(_roomName, _maxPlayer, _customProperties);
    }

    public void CloseRoom()
    {
        multiPlayerConnection.CloseRoom();
    }

    public void JoinRoom(string _roomID)
    {
        if (!isInit)
        {
            Debug.LogError("You haven't initialize the server yet, please preset ConnectSever once.");
            return;
        }

        multiPlayerConnection.JoinRoom(_roomID);
    }

    public void LeftRoom()
    {
        multiPlayerConnection.LeftRoom();
    }

    public MultiplayerLobbyInfo[] GetRoomList()
    {
        return multiPlayerConnection.GetRoomList();
    }

    /// <summary>
    /// In online mode a PhotonView is added with the given viewID only when none exists, so an
    /// existing view keeps its own ID. LAN mode ignores viewID.
    /// </summary>
    public void RegisterRPC(GameObject targetObject, int viewID)
    {
        switch (mode)
        {
            case MultiplayerMode.ONLINE:
                // Check if that object has photon view attach
                if(targetObject.GetComponent<PhotonView>() == null)
                {
                    PhotonView view = targetObject.AddComponent<PhotonView>();
                    view.viewID = viewID;
                }
                break;

            case MultiplayerMode.LAN:
                // Check if that object has network view attach
                if (targetObject.GetComponent<NetworkView>() == null)
                {
                    targetObject.AddComponent<NetworkView>();
                }
                break;
        }
    }

    /// <summary>
    /// The target must first go through RegisterRPC; without the matching view component the call
    /// is logged and dropped.
    /// </summary>
    public void RPC(GameObject targetObject, string functionName, MultiplayerRPC rpcMode, params System.Object[] parameters)
    {
        switch (mode)
        {
            case MultiplayerMode.ONLINE:
                // Check if that object has photon view attach
                if (targetObject.GetComponent<PhotonView>() == null)
                {
                    Debug.LogError("Please register " + targetObject.name + " to able use RPC feature");
                    return;
                }

                targetObject.GetComponent<PhotonView>().RPC(functionName, ConvertRPC<PhotonTargets>(rpcMode), parameters);
                break;

            case MultiplayerMode.LAN:
                // Check if that object has network view attach
                if (targetObject.GetComponent<NetworkView>() == null)
                {
                    Debug.LogError("Please register " + targetObject.name + " to able use RPC feature");
                    return;
                }

                targetObject.GetComponent<NetworkView>().RPC(functionName, ConvertRPC<RPCMode>(rpcMode), parameters);
                break;
        }
    }

    /// <summary>
    /// Works only after ConnectServer, including for the timeout messages sent from Update.
    /// </summary>
    public void SendMonoMessage(MultiplayerMessage methodString, params System.Object[] parameters)
    {
        if (!isInit)
        {
            Debug.LogError("You haven't initialize the server yet, please preset ConnectSever once.");
            return;
        }

        HashSet<GameObject> monos;

        if (messagesList != null)
        {
            if (isDebug) Debug.Log("MultiplayerConnectionManager: Use from list");

            monos = messagesList;
        }
        else
        {
            monos = new HashSet<GameObject>();

            // Collects the GameObject of every active MonoBehaviour; the HashSet keeps one entry
            // for an object with several scripts.
            Component[] components = (Component[])FindObjectsOfType(typeof(MonoBehaviour));

            for (int i = 0; i < components.Length; i++)
            {
                monos.Add(components[i].gameObject);
            }
        }

        string temp = methodString.ToString();

        try
        {
            
            foreach(GameObject _object in monos)
            {
                if (_object != null)
                {
                    // SendMessage takes a single argument, so receivers get the whole parameters
                    // array as one object[]. Destroyed entries compare equal to null and are
                    // skipped.
                    _object.SendMessage(temp, parameters, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void ResetTimeOut()
    {
        timeOutStart = Time.unscaledTime;
        timeOutLevel = 0;
    }

    #endregion

    #region private function
    /// <summary>
    /// Disconnects through the current backend and clears init and timeout flags. The registered
    /// receiver set is emptied but not set back to null, so broadcasts still use the list.
    /// </summary>
    private void InitState()
    {
        multiPlayerConnection.Disconnect();

        isInit = false;
        isTimeout = false;

        if (messagesList != null)
        {
            messagesList.Clear();
        }
    }

    private int GetMaxPlayer()
    {
        return multiPlayerConnection.GetMaxPlayer();
    }

    private int GetPlayerID()
    {
        return multiPlayerConnection.GetPlayerID();
    }

    private int GetJoinedPlayer()
    {
        return multiPlayerConnection.GetJoinedPlayer();
    }

    private bool GetMaster()
    {
        return multiPlayerConnection.GetMaster();
    }

    private void SetMode(MultiplayerMode _mode)
    {
        // Returns early only when the mode is unchanged and a backend already exists. The first
        // ONLINE call gets past this because no backend exists yet, even though the field already
        // reads ONLINE.
        if (mode == _mode && multiPlayerConnection)
        {
            return;
        }

        if(mode != _mode)
        {
            // An initialized session is torn down through the old backend before that backend is
            // destroyed.
            if(isInit)
            {
                InitState();
                Debug.LogWarning("MultiplayerConnectionManager: Switching mode will casue some network status will reset to initial state");
            }

            if (multiPlayerConnection)
            {
                Destroy(multiPlayerConnection);
            }
        }

        mode = _mode;
        switch (mode)
        {
            case MultiplayerMode.ONLINE:
                multiPlayerConnection = this.gameObject.AddComponent<MultiplayerConnectionOnline>();
                break;

            case MultiplayerMode.LAN:
                multiPlayerConnection = this.gameObject.AddComponent<MultiplayerConnectionLan>();
                break;
        }
    }

    /// <summary>
    /// Convert the MultiplayerRPC enum to target enum
    /// </summary>
    /// <typeparam name="T"> return target enum that match with the photon or networkRPC mode. </typeparam>
    private T ConvertRPC<T>(MultiplayerRPC rpcMode) where T : struct, IConvertible
    {
        // The requested enum type must match the active mode or an exception is thrown. The cast
        // goes through object because a generic T cannot be converted from Enum directly.
        switch (mode)
        {
            // for online mode
            case MultiplayerMode.ONLINE:
                if (typeof(T) != typeof(PhotonTargets))
                {
                    throw new Exception("The RPC type " + typeof(T).ToString() + " that are using doesn't match with current " + mode.ToString() + " mode");
                }
                return (T)(object)enumMapping[rpcMode][0];

            // for lan mode
            case MultiplayerMode.LAN:
                if (typeof(T) != typeof(RPCMode))
                {
                    throw new Exception("The RPC type " + typeof(T).ToString() + " that are using doesn't match with current " + mode.ToString() + " mode");
                }
                return (T)(object)enumMapping[rpcMode][1];
        }

        return default(T);
    }

    /// <summary>
    /// Only yields for the given seconds, so it delays nothing outside its own coroutine.
    /// </summary>
    private IEnumerator Wait(float second)
    {
        yield return new WaitForSeconds(second);
    }
    #endregion
}
