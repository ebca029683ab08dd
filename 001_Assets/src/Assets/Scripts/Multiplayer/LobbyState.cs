// Which half of the multiplayer lobby shows: the room list or the create-room form.
public enum LobbyState
{
	FINDING = 0,
	CREATING
}
