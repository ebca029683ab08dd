/*
 * Holds one room's listing for the lobby: its ID and name, player capacity, current player count,
 * and custom properties, all set by the constructor.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerLobbyInfo
{
    public string RoomID;
    public string RoomName;
    public int MaxPlayer;
    public int JoinedPlayer;
    public Hashtable CustomProperties;

    public MultiplayerLobbyInfo(string roomID, string roomName, int maxPlayer, int joinedPlayer, Hashtable customProperties)
    {
        RoomID = roomID;
        RoomName = roomName;
        MaxPlayer = maxPlayer;
        JoinedPlayer = joinedPlayer;
        CustomProperties = customProperties;
    }
}
