/*
 * Keeps a GameData asset loaded from Resources as read-only defaults and a separate runtime
 * GameData instance that the update methods change. CreateNewGameDataInstance must run before any
 * other member touches DataHolder, since DataHolder is null until then. It copies the default
 * settings and then rebuilds the score arrays, win counts and stats. PLAYER and COPLAYER map to
 * the player side; PLAYER2, AI and COAI map to the opponent side.
 */
using UnityEngine;
using System.IO;

public class GameDataController{

	private GameData defaultGameData;
	private string fileFullPath = "Assets/Resources/Data/Game/";
	private string fileResourcePath = "Data/Game/";
	// Location of gamedata file
	private string fileName = string.Empty;
	
	public GameDataController (string _fileName)
	{
//		Load the default data: every new data instance starts from it, save file present or not.
		fileName = _fileName;
		// defaultGameData is only read afterwards, so every reset restores the same values.
		defaultGameData = (GameData)Resources.Load(fileResourcePath+fileName); 
		if (File.Exists(fileFullPath+fileName))
		{
			return;
		}
	}
	
	public GameData DataHolder {get; private set;}	//Game data holder to access the game data.
	
	public void CreateNewGameDataInstance ()
	{
		DataHolder = ScriptableObject.CreateInstance<GameData>();
		
		ResetGameDataSet (); 
	}
	
	public void ResetGameDataSet ()
	{
		DataHolder.MaxGameCount = defaultGameData.MaxGameCount;
		DataHolder.MaxWinningCount = defaultGameData.MaxWinningCount;
		DataHolder.CurrentGameCount = defaultGameData.CurrentGameCount;
		DataHolder.ScorePerRound = defaultGameData.ScorePerRound;
		DataHolder.WinningScore = defaultGameData.WinningScore;
		DataHolder.MaxWinningScore = defaultGameData.MaxWinningScore;
		
		DataHolder.MGameType = defaultGameData.MGameType;
		DataHolder.MGameMode = defaultGameData.MGameMode;
		DataHolder.MGameDifficulty = defaultGameData.MGameDifficulty;

		// The score arrays are sized from MaxGameCount, so the copy above must come first. For
		// example, MaxGameCount 3 gives arrays indexed 0 to 2.
		ResetGameScore ();
		ResetWinningCount ();
		
		ResetResultStat ();
		
	}
	 
	
	public void ResetGameScore ()
	{
		DataHolder.player.Score 	= new int[DataHolder.MaxGameCount];
		DataHolder.opponent.Score 	= new int[DataHolder.MaxGameCount];
	}
	
	public void ResetWinningCount ()
	{
		DataHolder.player.WinningCount = 0;
		DataHolder.opponent.WinningCount = 0; 
	}
	
	public void ResetResultStat ()
	{
		DataHolder.player.stat = new PlayerStat ();
		DataHolder.opponent.stat = new PlayerStat ();
		
		DataHolder.MatchDuration = "0:00:00";
	}
	
	
	
	public void UpdateScore (PlayerType _type)
	{ 
		switch (_type)
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			// The round's score is indexed by CurrentGameCount. With MaxGameCount 3, this throws
			// IndexOutOfRangeException once CurrentGameCount reaches 3.
			DataHolder.player.Score[DataHolder.CurrentGameCount] +=DataHolder.ScorePerRound ;
			break; 
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			DataHolder.opponent.Score[DataHolder.CurrentGameCount] +=DataHolder.ScorePerRound ;
			break;
		}
	}
	
	public void UpdateWinningCount (PlayerType _type)
	{ 
		switch (_type)
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			DataHolder.player.WinningCount ++;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			DataHolder.opponent.WinningCount ++;
			break;
		}
	}
	
	/// <summary>
	/// No bound is checked here, so passing MaxGameCount puts later score reads and writes out of
	/// range.
	/// </summary>
	public void UpdateCurrentGameCount ()
	{
		DataHolder.CurrentGameCount ++;
	}
	
	public void UpdateWinningScore ()
	{ 
		DataHolder.WinningScore ++;
	}
	
	public int GetCurrentScore (PlayerType _type)
	{
		switch (_type)
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			return DataHolder.player.Score[DataHolder.CurrentGameCount];
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			return DataHolder.opponent.Score[DataHolder.CurrentGameCount];
		}
		// Reached only for PlayerType values not listed above, which count as a score of zero.
		return 0;
	}
	
}
