/*
 * Holds the raw tournament state and counters as public fields on a component that
 * TournamentDataManager creates and reaches through its static reference.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TournamentDatabase : MonoBehaviour
{
	#region "Reward"
	public const int grandPrixReward = 8000;
	#endregion

	#region "Condition"
	public bool 				isPlaying;
	public bool 				isGetReward;
	public bool 				finishGame;

	public DateTime 			currentDate;
	public TournamentPlaces 	currentPlaces;
    public TournamentEventInfo 	currentEventInfo;
	public StoryState 			storyState;
	public MatchState 			matchState;

    public int 					currentChallenger;
	public int 					unlockedCharacter; 
    /// <summary>
    /// TournamentDataManager only reads energyUsed and winningScore and never sets them.
    /// currentRank starts at 25 until LoadTournamentData replaces it.
    /// </summary>
    public int                  energyUsed = 10, winningScore = 11;
    public int 					currentRank = 25;
    
    public List<int> 			fullList = new List<int>(1);
	public List<int> 			currentList = new List<int>(1);
    #endregion

    #region "Total"
    /// <summary>
    /// Each array uses index 0 for plays, 1 for wins and 2 for losses.
    /// </summary>
    public int[] 				totalTournament 	 = new int[3];
	public int[] 				totalOpen 			 = new int[3];
   	public int[] 				totalGrand 			 = new int[3];
    public int[] 				totalMaster 		 = new int[3];
   	public int[] 				totalWorldCup 		 = new int[3];
    public List<string>         worldCupFinished     = new List<string>();
	#endregion
}
