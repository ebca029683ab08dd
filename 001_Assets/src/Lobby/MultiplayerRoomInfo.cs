/*
 * Holds one room's data; MultiplayerMyRoom fills every field except stadium and reads roomID back.
 */
using UnityEngine;

public class MultiplayerRoomInfo : MonoBehaviour {
    public string roomID;
    public string roomNumber;
    public string roomName;
    public string password;
    public bool hasPassword;
    public int matchType;
    public string hostName;
    public int stadium;
}
