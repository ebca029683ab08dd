// The story cut-scene to show around a tournament match.
public enum StoryState
{
	DEFAULT,
	PREMATCH,
	WIN,
	LOSE
}

// The round of a tournament, by how many players are left in it: each win halves it,
// so winning the final leaves None.
public enum TournamentPlaces
{
	None = 1,
	Final = 2,
	Top_4 = 4,
	Top_8 = 8,
	Top_16 = 16,
	Top_32 = 32
}

public enum MatchState
{
	None,
	Win,
	Lose
}
