// Stand-in for PUN's PhotonNetwork: connect, rooms, players and ping against the relay that
// stands in for the Photon Cloud (PhotonRelay, on 127.0.0.1; every region host name reaches it).
// Callbacks (OnConnectedToPhoton, OnCreatedRoom, OnJoinedRoom, OnPhotonPlayerConnected...) go to
// every running MonoBehaviour on the engine's frame.
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    private static PhotonClient Client
    {
        get { return NetworkScope.Current.Photon; }
    }

    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        return Client.Connect(masterServerAddress, appID, gameVersion);
    }

    public static void Disconnect()
    {
        Client.Disconnect();
    }

    public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        return Client.CreateRoom(roomName, isVisible, isOpen, maxPlayers, customRoomProperties, propsToListInLobby);
    }

    public static bool JoinRoom(string roomName, bool createIfNotExists)
    {
        return Client.JoinRoom(roomName, createIfNotExists);
    }

    public static bool LeaveRoom()
    {
        return Client.LeaveRoom();
    }

    public static RoomInfo[] GetRoomList()
    {
        return Client.RoomList();
    }

    public static int GetPing()
    {
        return Client.ping;
    }

    public static bool isMasterClient
    {
        get { return Client.IsMasterClient; }
    }

    public static PhotonPlayer player
    {
        get { return Client.LocalPlayer; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return Client.PlayerList(); }
    }

    public static int maxConnections
    {
        get { return Client.room != null ? Client.room.maxPlayers : 0; }
    }

    public static Room room
    {
        get { return Client.room; }
    }
}
