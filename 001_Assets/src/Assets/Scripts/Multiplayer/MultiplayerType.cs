// The kind of multiplayer lobby (kept by MultiplayerLobbyManager).
public enum MultiplayerType
{
	LAN = 0,
	ONLINE
}
