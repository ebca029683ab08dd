/*
 * Implements the connection contract for LAN play by pairing an added lobby component, which
 * discovers and tracks rooms, with Unity's legacy Network API, which carries the game connection.
 * Lobby events and legacy networking callbacks are all forwarded to the singleton
 * MultiplayerConnectionManager as MultiplayerMessage values. ConnectServer must run first to set
 * the lobby ports. CreateRoom or JoinRoom then marks the instance connected and opens the network
 * link, and LeftRoom clears that flag.
 */
using UnityEngine;
using System.Collections;
using Galretix.Framework.Network;
using Galretix.Framework.Util;

public class MultiplayerConnectionLan : MultiplayerConnection {
    private LanLobby lanLobby;
    /// <summary>
    /// Set by CreateRoom and JoinRoom and cleared only by LeftRoom; GetJoinedPlayer reports 0 while
    /// it is false.
    /// </summary>
    private bool isConnected;

    public void Awake() {
        // Adds a new lobby component each time Awake runs and subscribes its four events. The
        // start-connected event and OnConnectedToServer send the same server-connected message,
        // and both failure paths send the failed-connect message.
        lanLobby = gameObject.AddComponent<LanLobby>();
        lanLobby.OnHostLeft += HostLeftNotification;
        lanLobby.OnPlayerLeft += PlayerLeftNotification;
        lanLobby.OnStartConnected += StartConnected;
        lanLobby.OnStartConnectFailed += StartConnectFailed;
    }

    private void HostLeftNotification() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnMultiplayerCloseRoom");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerCloseRoom);
    }

    private void PlayerLeftNotification() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnMultiplayerLeftRoom");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerLeftRoom);
    }

    private void StartConnected() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnStartConnected");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerConnected);
    }

    private void StartConnectFailed() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnStartConnectFailed");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    /// <summary>
    /// Public methods from here down carry the names of legacy Unity networking messages, which the
    /// engine delivers to scripts on this GameObject; each logs and forwards one
    /// MultiplayerMessage.
    /// </summary>
    public void OnConnectedToServer() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnConnectedToServer");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerConnected);
    }

    public void OnDisconnectedFromServer() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnDisconnectedFromServer");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerServerDisconnected);
    }

    public void OnFailedToConnect() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnFailedToConnect");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerFailedConnect);
    }

    public void OnServerInitialized() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnServerInitialized");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerCreateRoom);
    }

    public void OnPlayerConnected() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnPlayerConnected");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerJoinRoom);
    }

    public void OnPlayerDisconnected() {
        if (isDebug)
            Debug.Log("Multiplayer Lan OnPlayerDisconnected");
        Singleton<MultiplayerConnectionManager>.Instance.SendMonoMessage(MultiplayerMessage.OnMultiplayerPlayerDisconnected);
    }

    // For Information ==========================================================================

    public override int GetMaxPlayer() {
        return Network.maxConnections;
    }

    public override int GetPlayerID() {
        // The string form of Network.player is the player index, 0 on the server, so the server
        // gets 1, the first client 2, and any later index is also reported as 2.
        int playerID = System.Convert.ToInt32(Network.player.ToString()) + 1;
        return playerID > 2 ? 2 : playerID;
    }

    public override int GetJoinedPlayer() {
        // Adds one for this machine to the remote connections, e.g. a host with one client gives 1
        // + 1 = 2.
        return isConnected ? Network.connections.Length + 1 : 0;
    }

    public override bool GetMaster() {
        return Network.isServer;
    }

    // Connection status control =================================================================

    public override void ConnectServer(string _server, int _port, string _appID, string _gameVersion) {
        if (isDebug)
            Debug.Log("Multiplayer Lan connect server");

        // Lobby ports are offsets of the given port: for 5000 the broadcast port is 5010 and the
        // connected port 5020; server and appID are not used.
        lanLobby.GameSetting = _gameVersion;
        lanLobby.broadcastPort = _port + 10;
        lanLobby.connectedPort = _port + 20;

        lanLobby.StartConnection();
    }

    public override void Disconnect() {
        if (isDebug)
            Debug.Log("Multiplayer Lan disconnect");

        lanLobby.CloseConnection();

        Network.Disconnect();
    }

    public override void CreateRoom(string _roomName, int _maxPlayer, Hashtable _customProperties) {
        if (isDebug)
            Debug.Log("Multiplayer Lan create room");

        isConnected = true;

        lanLobby.CreateRoom(_roomName, _maxPlayer, _customProperties);

        // The lobby room is registered before the server starts; the game server listens on the
        // manager's Port, not on the port passed to ConnectServer.
        Network.InitializeServer(_maxPlayer, Singleton<MultiplayerConnectionManager>.Instance.Port, false);
    }

    public override void JoinRoom(string _roomID) {
        if (isDebug)
            Debug.Log("Multiplayer Lan join room");

        isConnected = true;

        lanLobby.JoinRoom(_roomID);
        Debug.Log("Joined IP: " + lanLobby.GetJoinedLobbyInfo().IPAddress);

        // The host IP comes from the joined-room record that lanLobby.JoinRoom sets, so that call
        // must come first; the player cap is copied from the room's advertised MaxPlayer.
        Network.Connect(lanLobby.GetJoinedLobbyInfo().IPAddress, Singleton<MultiplayerConnectionManager>.Instance.Port);
        Network.maxConnections = lanLobby.GetRoomInfo(_roomID).MaxPlayer;
    }

    public override void LeftRoom() {
        if (isDebug)
            Debug.Log("Multiplayer Lan left room");

        isConnected = false;

        lanLobby.CancelRoom();

        Network.Disconnect();
    }

    public override void CloseRoom() {
        if (isDebug)
            Debug.Log("Multiplayer Lan close room");

        // Only tells the lobby to close the room; the network link and isConnected stay as they
        // are.
        lanLobby.CloseRoom();
    }

    public override MultiplayerLobbyInfo[] GetRoomList() {
        LobbyInfo[] lobbyInfos = lanLobby.GetRoomList();
        // Copies each lobby entry field by field into the transport-neutral type; an empty lobby
        // list yields an empty array.
        MultiplayerLobbyInfo[] multiLobbyInfo = new MultiplayerLobbyInfo[lobbyInfos.Length];

        for (int i = 0; i < lobbyInfos.Length; i++) {
            multiLobbyInfo[i] = new MultiplayerLobbyInfo(lobbyInfos[i].RoomId, lobbyInfos[i].RoomName, lobbyInfos[i].MaxPlayer, lobbyInfos[i].ConnectedPlayer, lobbyInfos[i].CustomProperties);
        }

        return multiLobbyInfo;
    }
}
