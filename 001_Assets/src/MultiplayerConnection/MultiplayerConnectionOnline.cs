/*
 * Bridges Photon's networking to the manager. The named Photon callbacks log and then forward a
 * MultiplayerMessage through the manager singleton's SendMonoMessage. OnJoinedRoom and
 * OnConnectedToPhoton both report ServerConnected, and four different failure callbacks all report
 * FailedConnect. The overrides wrap PhotonNetwork calls for connecting, creating, joining, leaving
 * and closing rooms and for room and player queries. Room listings are copied into
 * MultiplayerLobbyInfo objects with plain .NET Hashtables.
 */
using UnityEngine;
using System.Collections;
using Galretix.Framework.Util;

public class MultiplayerConnectionOnline : MultiplayerConnection
{
    public MultiplayerConnectionOnline()
    {
    }

    #region Update Function
    public void Awake()
    {
        
    }

    public void OnJoinedRoom()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnJoinedRoom");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerConnected);
    }

    public void OnConnectedToPhoton()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnConnectedToPhoton");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerConnected);
    }

    public void OnDisconnectedFromPhoton()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnDisconnectedFromPhoton");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerDisconnected);
    }

    public void OnFailedToConnectToPhoton()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnFailedToConnectToPhoton");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    public void OnPhotonJoinRoomFailed()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnPhotonJoinRoomFailed");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    public void OnPhotonMaxCccuReached()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnPhotonMaxCccuReached");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    public void OnConnectionFail()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnConnectionFail");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    public void OnCreatedRoom()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnCreatedRoom");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerCreateRoom);
    }

    /// <summary>
    /// A master client switch is reported to listeners as the room closing.
    /// </summary>
    public void OnMasterClientSwitched()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnMasterClientSwitched");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerCloseRoom);
    }

    public void OnLeftRoom()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnLeftRoom");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerLeftRoom);
    }

    public void OnPhotonPlayerConnected()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnJoinedRoom");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerJoinRoom);
    }

    public void OnPhotonPlayerDisconnected()
    {
        if (isDebug) Debug.Log("Multiplayer Photon OnPhotonPlayerDisconnected");

        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerPlayerDisconnected);
    }
    #endregion

    #region function override
    public override int GetMaxPlayer()
    {
        return PhotonNetwork.maxConnections;
    }

    public override int GetPlayerID()
    {
        // IDs above 2 are clamped to 2; for example, ID 5 is reported as 2, while 1 and 2 pass
        // through unchanged.
        int playerID = PhotonNetwork.player.ID;

        return (playerID > 2) ? 2 : playerID;
    }

    public override int GetJoinedPlayer()
    {
        return PhotonNetwork.playerList.Length;
    }

    public override bool GetMaster()
    {
        return PhotonNetwork.isMasterClient;
    }

    public override void ConnectServer(string server, int port, string appID, string gameVersion)
    {
        if (isDebug) Debug.Log("Multiplayer Photon Connect Server");

        // Drops any existing session before connecting, so calling ConnectServer again starts
        // fresh.
        PhotonNetwork.Disconnect();
        PhotonNetwork.ConnectToMaster(server, port, appID, gameVersion);
    }

    public override void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public override void CreateRoom(string _roomName, int _maxPlayer, Hashtable _customProperties)
    {
        if (isDebug) Debug.Log("Multiplayer Photon create room");

        // Sized to the total key count; only string keys are written into it, in the order the
        // Hashtable lists them.
        string[] customLobbyProperties = new string[_customProperties.Count];
        int i = 0;
        
        ExitGames.Client.Photon.Hashtable _createProperties = new ExitGames.Client.Photon.Hashtable();

        // Every entry is copied into the Photon Hashtable for the room, and string keys are also
        // listed as lobby properties that clients can read before joining.
        foreach(var key in _customProperties.Keys)
        {
            // Check if key is type of string, if yes, assign to lobby properties
            // Setting to lobby properties make key public to all client, and they able to view without joined the rooom
            if (key is string)
            {
                string key_String = (string)key;

                customLobbyProperties[i] = key_String;
                i++;
                
            }
            else
            {
                Debug.LogWarning("MultiplayerConnectionOnline: Some key that being assigned to custom properties not perform as string format");
            }

            // We always assign all custom properties to hash table no matter if set it on public lobby or not.
            _createProperties.Add(key, _customProperties[key]);
        }

        // The room is created visible and open.
        PhotonNetwork.CreateRoom(_roomName, true, true, _maxPlayer, _createProperties, customLobbyProperties);
    }

    public override void JoinRoom(string _roomID)
    {
        if (isDebug) Debug.Log("Multiplayer Photon join room");

        PhotonNetwork.JoinRoom(_roomID, false);
    }

    public override void LeftRoom()
    {
        if (isDebug) Debug.Log("Multiplayer Photon left room");

        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// This function close the room we are current at as host.
    /// </summary>
    public override void CloseRoom()
    {
        if (isDebug) Debug.Log("Multiplayer Photon close room");

        if (PhotonNetwork.room != null)
        {
            // Hides the room and blocks new joins, but the local player stays in it.
            PhotonNetwork.room.open = false;
            PhotonNetwork.room.visible = false;
        }
        else
        {
            Debug.LogWarning("MultiplayerConnectionOnline: You trying to close the room while havn't joined to any room yet.");
        }
    }

    /// <summary>
    /// Returns an empty array when Photon lists no rooms. The room name fills both the ID and the
    /// name fields, since JoinRoom takes that name.
    /// </summary>
    public override MultiplayerLobbyInfo[] GetRoomList()
    {
        RoomInfo[] multiPlayerRoomInfo = PhotonNetwork.GetRoomList();
        
        MultiplayerLobbyInfo[] result = new MultiplayerLobbyInfo[multiPlayerRoomInfo.Length];

        Hashtable[] roomCustomProperties = new Hashtable[multiPlayerRoomInfo.Length];

        for (int i = 0; i < multiPlayerRoomInfo.Length; i++)
        {
            // Convert ExitGames Hashtable or Photon Hashtable to .NET Hashtable 
            roomCustomProperties[i] = new Hashtable();
            // Copies Photon's custom properties into a new .NET Hashtable so callers need no
            // Photon types.
            foreach (var key in multiPlayerRoomInfo[i].customProperties.Keys)
            {
                roomCustomProperties[i].Add(key, multiPlayerRoomInfo[i].customProperties[key]);
            }

            result[i] = new MultiplayerLobbyInfo(multiPlayerRoomInfo[i].name,
                                                 multiPlayerRoomInfo[i].name,
                                                 multiPlayerRoomInfo[i].maxPlayers,
                                                 multiPlayerRoomInfo[i].playerCount,
                                                 roomCustomProperties[i]);
        }

        return result;
    }
    #endregion
}
