/*
 * ScriptableObject holding one match's state and rules: a PlayerData record each for player and
 * opponent, game and score limits, and the chosen type, mode and difficulty, which defaults to
 * NORMAL.
 */
using UnityEngine;

public class GameData : ScriptableObject {

	[System.Serializable]
	public struct PlayerData
	{
		public int[] Score;
		public int WinningCount;
		public PlayerStat stat;
	}

	public PlayerData player;
	
	public PlayerData opponent;
	
	public string MatchDuration;
	public int MaxGameCount;
	public int MaxWinningCount;
	public int CurrentGameCount;
	
	public int ScorePerRound;
	public int WinningScore;
	public int MaxWinningScore;
	public GameType MGameType;
	public GameMode MGameMode;
	public GameDifficulty MGameDifficulty = GameDifficulty.NORMAL;
}
