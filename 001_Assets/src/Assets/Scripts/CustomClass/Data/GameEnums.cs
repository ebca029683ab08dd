using UnityEngine;

// Who a player slot is: network ids are cast to it, so PLAYER and PLAYER2 are 1 and 2.
public enum PlayerType
{
	NONE = 0,
	PLAYER = 1,
	PLAYER2 = 2,
	AI,
	COPLAYER,
	COAI
}

public enum GameType
{
	SINGLE = 0,
	DOUBLE = 1,
	TUTORIAL
}

public enum GameMode
{
	NONE,
	EXHIBITION,
	TOURNAMENT,
	LAN,
	ONLINE
}

public enum GameDifficulty
{
	EASY,
	NORMAL,
	HARD
}

// NONE, then the nationalities in the order of CustomizationCharacter's nationality list
// ((int)Country - 1 indexes it), then the sponsors' characters. Names are language keys and sprite names.
public enum Country
{
	NONE = 0,
	CHINA,
	DENMARK,
	ENGLAND,
	FRANCE,
	GERMANY,
	INDIA,
	INDONESIA,
	JAPAN,
	MALAYSIA,
	RUSSIA,
	SOUTHKOREA,
	SINGAPORE,
	SPAIN,
	THAILAND,
	USA,
	VIETNAM,
	LI_NING_1,
	LI_NING_2,
	SELNORA_1,
	SELNORA_2
}

[System.Serializable]
public class PlayerStat
{
	public int SmashSpeed;
	public int RallyCount;
	public int SmashAttempt;
	public int SupershotCount;
	public int NetPlay;
}

public struct SelectedCharacter
{
	public int id;
	public PlayerType playerType;
}
