/*
 * Defines the operations every multiplayer transport must provide: player info, server connection,
 * room creation, joining, leaving, closing and listing rooms. MultiplayerConnectionLan implements
 * it for LAN play.
 */
using System.Collections;
using UnityEngine;

public abstract class MultiplayerConnection : MonoBehaviour {
    /// <summary>
    /// On by default, so subclasses log every callback and command.
    /// </summary>
    protected bool isDebug = true;

    public abstract int GetMaxPlayer();
    public abstract int GetPlayerID();
    public abstract int GetJoinedPlayer();
    public abstract bool GetMaster();
    public abstract void ConnectServer(string server, int port, string appID, string gameVersion);
    public abstract void Disconnect();
    public abstract void CreateRoom(string _roomName, int _maxPlayer, Hashtable _customProperties);
    public abstract void JoinRoom(string _roomID);
    public abstract void LeftRoom();
    public abstract void CloseRoom();
    public abstract MultiplayerLobbyInfo[] GetRoomList();
}
