/*
 * Keeps tournament progress, the challenger queue and the win/loss totals in one
 * TournamentDatabase component, reached through the static GetInstance. GetInstance builds a
 * persistent GameObject holding both this manager and the database, and stores the database in a
 * static field. Every other member reads and writes that field, so GetInstance must run first. A
 * run starts with SetFullList and SetProgress, each match ends with MatchEnd, and SetTournamentEnd
 * adds the result to the totals. Each block of state is saved as its own pipe-delimited string
 * under a DataKey through SaveManager, and the matching Load method parses it back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TournamentDataManager : MonoBehaviour
{
	#region " Variable "
	private static TournamentDataManager instance;
	/// <summary>
	/// Backs every getter and setter below; it stays null until GetInstance runs, so any earlier
	/// call throws a NullReferenceException.
	/// </summary>
	private static TournamentDatabase tournamentData;
	#endregion

	#region " Method "
	/// <summary>
	/// Creates the holder object on the first call; later calls return the cached component. A
	/// TournamentDataManager added to a scene any other way does not set these statics.
	/// </summary>
	public static TournamentDataManager GetInstance()
	{
		if(instance == null)
		{
			GameObject temp = new GameObject("~TournamentDataManager");
			temp.AddComponent<TournamentDataManager>();
			temp.AddComponent<TournamentDatabase>();

			instance = temp.GetComponent<TournamentDataManager>();
			tournamentData = temp.GetComponent<TournamentDatabase>();
		}

		return instance;
	}

	void Awake()
	{
		// Keeps the holder, and the database component on it, alive across scene loads so
		// tournament state survives scene changes.
		DontDestroyOnLoad (gameObject);
	}
    #endregion

    #region "Reset | Play State"
    /// <summary>
    /// Clears only the in-run flags. The challenger lists, event info, date, rank and all totals
    /// keep their values.
    /// </summary>
    public void ResetProgress()
	{
		SetIsPlaying(false);
		SetUnlockedCharacter(0);
		SetCurrentPlaces(TournamentPlaces.None);
        SetMatchState();
    }

	/// <summary>
	/// Starts a run. The event info must be stored before AddTournamentPlay, because that method
	/// reads the current event's type to choose which per-type play counter to raise. Each call
	/// adds one play.
	/// </summary>
	public void SetProgress(
        bool _isPlaying, 
        DateTime _date, 
        TournamentPlaces _places,
        TournamentEventInfo _info)
	{
		SetIsPlaying(_isPlaying);
		SetCurrentDate(_date);
		SetCurrentPlaces(_places);
        SetCurrentEventInfo(_info);
        AddTournamentPlay();
    }

    public int GetEnergyUsed()
    {
        return tournamentData.energyUsed; 
    }

    public int GetWinningScore()
    {
        return tournamentData.winningScore;
    }

    #endregion

    #region Progress State
    public void SetStoryState(StoryState _storyState)
	{
		tournamentData.storyState = _storyState;
	}

	public StoryState GetStoryState()
	{
		return tournamentData.storyState;
	}

	public void SetIsPlaying(bool _isPlaying)
	{
		tournamentData.isPlaying = _isPlaying;
	}

	public bool GetIsPlaying()
	{
		return tournamentData.isPlaying;
	}

	public void SetIsGetReward(bool _isGetReward)
	{
		tournamentData.isGetReward = _isGetReward;
	}

	public bool GetIsGetReward()
	{
		return tournamentData.isGetReward;
	}

	public void SetFinishGame(bool _finishGame)
	{
		tournamentData.finishGame = _finishGame;
	}

	public bool GetFinishGame()
	{
		return tournamentData.finishGame;
	}

	public void SetCurrentDate(DateTime _date)
	{
		tournamentData.currentDate = _date;
	}

	public DateTime GetCurrentDate()
	{
		return tournamentData.currentDate;
	}

	public void SetCurrentRank(int _rank)
	{
		tournamentData.currentRank = _rank;
	}

	public int GetCurrentRank()
	{
		return tournamentData.currentRank;
	}

	public void SetCurrentPlaces(TournamentPlaces _places)
	{
		tournamentData.currentPlaces = _places;
	}

	public TournamentPlaces GetCurrentPlaces()
	{
		return tournamentData.currentPlaces;
	}


	public void SetCurrentEventInfo(TournamentEventInfo _eventInfo)
	{
		tournamentData.currentEventInfo = _eventInfo;
	}

	public TournamentEventInfo GetCurrentEventInfo()
	{
		return tournamentData.currentEventInfo;
	}

    /// <summary>
    /// These three delegate to whatever event info SetCurrentEventInfo or LoadEventInfo last
    /// stored.
    /// </summary>
    public Country GetCountry()
    {
        return tournamentData.currentEventInfo.GetCountry();
    }

    public int GetRewardCoin()
    {
        return tournamentData.currentEventInfo.GetRewardCoin();
    }

    public int GetRewardGold()
    {
        return tournamentData.currentEventInfo.GetRewardGold();
    }

    /// <summary>
    /// The parameterless overload resets the result to None, as ResetProgress does; the bool
    /// overload maps true to Win and false to Lose.
    /// </summary>
    public void SetMatchState()
    {
        tournamentData.matchState = MatchState.None;
    }

    public void SetMatchState(bool _isWin)
	{
        if(_isWin)
        {
            tournamentData.matchState = MatchState.Win;
        }
        else
        {
            tournamentData.matchState = MatchState.Lose;
        }
	}

	public void SetMatchState(MatchState _state)
	{
		tournamentData.matchState = _state;
	}

	public MatchState GetMatchState()
	{
		return tournamentData.matchState;
	}

    // current Challenger
	private void SetCurrentChallenger()
	{
        // Index 1 of the current list is the next challenger, and index 0 is never picked. With
        // [5, 12, 3] the challenger is 12; with one entry or none it becomes 0.
        if (tournamentData.currentList.Count > 1)
        {
            tournamentData.currentChallenger = tournamentData.currentList[1];
        }
        else
        {
            tournamentData.currentChallenger = 0;
        }
	}

	public int GetCurrentChallenger()
	{
		return tournamentData.currentChallenger;
	}

    // unlock character
    public void SetUnlockedCharacter(int _unlockedCharacter)
	{
		tournamentData.unlockedCharacter = _unlockedCharacter;
	}

	public int GetUnlockedCharacter()
	{
		return tournamentData.unlockedCharacter;
	}

	/// <summary>
	/// A nonzero id means SetTournamentEnd hands that id to PlayerDataManager when the run is won;
	/// 0 means no character is being unlocked.
	/// </summary>
	public bool GetIsUnlocking()
	{
		if(GetUnlockedCharacter() == 0)
		{
			return false;
		}

		return true;
	}

	// full list 
	public void SetFullList(List<int> _list)
	{
		// The caller's list is kept by reference here, while SetCurrentList makes a copy, so
		// removing challengers during matches leaves the full list intact. A null list is stored
		// here but leaves the current list unchanged.
		tournamentData.fullList = _list;

		// set current list
		SetCurrentList(_list);
	}

	public List<int> GetFullList()
	{
		return tournamentData.fullList;
	}

	public int GetFullTotalChallenger()
	{
		return tournamentData.fullList.Count;
	}

	public int GetFullListChallenger(int _value)
	{
		// _value is a zero-based index; an index out of range throws ArgumentOutOfRangeException.
		return tournamentData.fullList[_value];
    }

    // current list
    public void SetCurrentList(List<int> _list)
    {
        // Copies the list so that later RemoveAt calls in MatchEnd never touch the caller's list,
        // then recomputes the challenger from the copy.
        if(_list != null)
        {
            List<int> tempList = new List<int>();

            foreach (int _id in _list)
            {
               tempList.Add(_id);
            }

            tournamentData.currentList = tempList;
            SetCurrentChallenger(); 
        }            
    }

    public List<int> GetCurrentList()
	{
		return tournamentData.currentList;
	}

	public int GetCurrentTotalChallenger()
	{
		return tournamentData.currentList.Count;
	}
	#endregion
	
	#region "Success or failed"
	/// <summary>
	/// Advances the bracket after a match: it halves the places value, drops the challenger just
	/// faced at index 1 and promotes the next one. With [5, 12, 3], 12 is removed, leaving [5, 3]
	/// with challenger 3. With [5, 12], the list becomes [5], and because only one entry remains
	/// the challenger stays 12.
	/// </summary>
	public void MatchEnd()
	{
		// Integer division on the enum's numeric value: 8 becomes 4 and 1 becomes 0, and the cast
		// accepts whatever number results.
		SetCurrentPlaces((TournamentPlaces) ((int) GetCurrentPlaces() / 2));

        if(tournamentData.currentList.Count > 1)
        {
            tournamentData.currentList.RemoveAt(1);  
        }          

		if(GetCurrentTotalChallenger() > 1)
		{
			SetCurrentChallenger();
		}			
	}
	#endregion

	#region "Tournament State | Total"

	/// <summary>
	/// Counter arrays use index 0 for plays, 1 for wins and 2 for losses. A Win raises the overall
	/// and per-type win counts and, when a character is being unlocked, passes it to
	/// PlayerDataManager. A Lose raises the loss counts, and any other state changes nothing. Event
	/// types outside the four cases only touch the overall array.
	/// </summary>
	public void SetTournamentEnd(MatchState _state)
	{
		if(_state == MatchState.Win)
		{
			tournamentData.totalTournament[1]++;
			
			switch(GetCurrentEventInfo().GetEventType())
			{
			case TournamentType.Open : {
					tournamentData.totalOpen[1]++; 
				} break;
				
			case TournamentType.Grand_Prix : {
					tournamentData.totalGrand[1]++; 
				}break;
				
			case TournamentType.Master_Series : {
					tournamentData.totalMaster[1]++; 
				}break;
				
			case TournamentType.World_Cup : {
					tournamentData.totalWorldCup[1]++; 
				}break;
			}          

			if(GetIsUnlocking())
			{
				PlayerDataManager.Instance.AddUnlockedCharacterData(GetUnlockedCharacter());
			}
		}
		else if(_state == MatchState.Lose)
		{
			tournamentData.totalTournament[2]++;
			
			switch(GetCurrentEventInfo().GetEventType())
			{
			case TournamentType.Open : {
					tournamentData.totalOpen[2]++; 
				} break;
				
			case TournamentType.Grand_Prix : {
					tournamentData.totalGrand[2]++; 
				}break;
				
			case TournamentType.Master_Series : {
					tournamentData.totalMaster[2]++; 
				}break;
				
			case TournamentType.World_Cup : {
					tournamentData.totalWorldCup[2]++; 
				}break;
			}  
		}
	}

	/// <summary>
	/// Called only from SetProgress; raises index 0 of the overall array and of the array for the
	/// current event's type.
	/// </summary>
	private void AddTournamentPlay()
	{
		tournamentData.totalTournament[0]++;
		
		switch(GetCurrentEventInfo().GetEventType())
		{
		case TournamentType.Open : {
				tournamentData.totalOpen[0]++; 
			} break;
			
		case TournamentType.Grand_Prix : {
				tournamentData.totalGrand[0]++; 
			}break;
			
		case TournamentType.Master_Series : {
				tournamentData.totalMaster[0]++; 
			}break;
			
		case TournamentType.World_Cup : {
				tournamentData.totalWorldCup[0]++; 
			}break;
		}
	}

	// total tournament
	public void SetTotalPlay(int _total)
	{
		// These setters overwrite a counter outright; SetTournamentCount uses them to restore
		// saved values.
		tournamentData.totalTournament[0] = _total;
	}
	
	public void SetTotalWin(int _total)
	{
		tournamentData.totalTournament[1] = _total;
	}
	
	public void SetTotalLose(int _total)
	{
		tournamentData.totalTournament[2] = _total;
	}
	
	public int GetTotalPlay()
	{
		return tournamentData.totalTournament[0];
	}
	
	public int GetTotalWin()
	{
		return tournamentData.totalTournament[1];
	}
	
	public int GetTotalLose()
	{
		return tournamentData.totalTournament[2];
	}
	
	// total OPEN
	public void SetTotalPlayOpen(int _total)
	{
		tournamentData.totalOpen[0] = _total;
	}
	
	public void SetTotalWinOpen(int _total)
	{
		tournamentData.totalOpen[1] = _total;
	}
	
	public void SetTotalLoseOpen(int _total)
	{
		tournamentData.totalOpen[2] = _total;
	}
	
	public int GetTotalPlayOpen()
	{
		return tournamentData.totalOpen[0];
	}
	
	public int GetTotalWinOpen()
	{
		return tournamentData.totalOpen[1];
	}
	
	public int GetTotalLoseOpen()
	{
		return tournamentData.totalOpen[2];
	}
	
	// total GRAND PRIX
	public void SetTotalPlayGrand(int _total)
	{
		tournamentData.totalGrand[0] = _total;
	}
	
	public void SetTotalWinGrand(int _total)
	{
		tournamentData.totalGrand[1] = _total;
	}
	
	public void SetTotalLoseGrand(int _total)
	{
		tournamentData.totalGrand[2] = _total;
	}
	
	public int GetTotalPlayGrand()
	{
		return tournamentData.totalGrand[0];
	}
	
	public int GetTotalWinGrand()
	{
		return tournamentData.totalGrand[1];
	}
	
	public int GetTotalLoseGrand()
	{
		return tournamentData.totalGrand[2];
	}
	
	// total MASTER SERIES
	public void SetTotalPlayMaster(int _total)
	{
		tournamentData.totalMaster[0] = _total;
	}
	
	public void SetTotalWinMaster(int _total)
	{
		tournamentData.totalMaster[1] = _total;
	}
	
	public void SetTotalLoseMaster(int _total)
	{
		tournamentData.totalMaster[2] = _total;
	}
	
	public int GetTotalPlayMaster()
	{
		return tournamentData.totalMaster[0];
	}
	
	public int GetTotalWinMaster()
	{
		return tournamentData.totalMaster[1];
	}
	
	public int GetTotalLoseMaster()
	{
		return tournamentData.totalMaster[2];
	}
	
	// total WORLD CUP
	public void SetTotalPlayWorldCup(int _total)
	{
		tournamentData.totalWorldCup[0] = _total;
	}
	
	public void SetTotalWinWorldCup(int _total)
	{
		tournamentData.totalWorldCup[1] = _total;
	}
	
	public void SetTotalLoseWorldCup(int _total)
	{
		tournamentData.totalWorldCup[2] = _total;
	}
	
	public int GetTotalPlayWorldCup()
	{
		return tournamentData.totalWorldCup[0];
	}
	
	public int GetTotalWinWorldCup()
	{
		return tournamentData.totalWorldCup[1];
	}
	
	public int GetTotalLoseWorldCup()
	{
		return tournamentData.totalWorldCup[2];
	}
	#endregion

	#region "Check Something"
	public bool GetIsWin()
	{
		// True only after the match at the Final place has been won.
		if(GetCurrentPlaces() == TournamentPlaces.Final && GetMatchState() == MatchState.Win)
		{
			return true;
		}
		return false;
	}

	public bool CheckIsShowDown()
	{
		// Compares the current challenger id with the unlocking character id. When both are 0, as
		// after ResetProgress with a current list of one entry or none, this also returns true.
		if(GetCurrentChallenger() == GetUnlockedCharacter())
		{
			return true;
		}

		return false;
	}

    public void SetWorldCupFinished(string _date)
    {
        // Dates are plain strings and duplicates are skipped, so each finished date is listed
        // once. Matching is exact and case-sensitive, here and in CheckWorldCupFinished.
        if(!tournamentData.worldCupFinished.Contains(_date))
        {
            tournamentData.worldCupFinished.Add(_date);
        }
    }

    private List<string> GetWorldCupFinished()
    {
        return tournamentData.worldCupFinished;
    }

    public bool CheckWorldCupFinished(string _date)
    {
        foreach (string _id in tournamentData.worldCupFinished)
        {
            if(_id == _date)
            {
                return true;
            }
        }              

        return false;
    }
    #endregion

    #region" Load | Save => Data"
    private void SetTournamentData(string _allData)
	{
		// Expects at least eight pipe-separated fields in GetTournamentData's order: playing,
		// reward, finished, date, rank, match state, places and unlocked character. Fewer fields
		// throw IndexOutOfRangeException, and malformed values throw FormatException.
		string[] currentData  = _allData.Split('|');

		SetIsPlaying(bool.Parse(currentData[0]));
		SetIsGetReward(bool.Parse(currentData[1]));
		SetFinishGame(bool.Parse(currentData[2]));
		// DateTime.Parse here and DateTime.ToString when saving both follow the current culture,
		// so the stored date text is in that culture's format.
		SetCurrentDate(DateTime.Parse(currentData[3]));
		SetCurrentRank(int.Parse(currentData[4]));	
		SetMatchState((MatchState) (int.Parse(currentData[5])) );
		SetCurrentPlaces((TournamentPlaces)(int.Parse(currentData[6])));
		SetUnlockedCharacter(int.Parse(currentData[7]));
	}
	
	private string GetTournamentData()
	{
		// The trailing "|" gives Split a ninth, empty element, which SetTournamentData ignores.
		// Enums are stored as their int values.
		string allData = 
			GetIsPlaying().ToString() + "|" + 
				GetIsGetReward().ToString() + "|" + 
				GetFinishGame().ToString() + "|" + 
				GetCurrentDate().ToString() + "|" + 
				GetCurrentRank().ToString() + "|" + 
				((int) GetMatchState()).ToString() + "|" +
				((int) GetCurrentPlaces()).ToString() + "|" +
				GetUnlockedCharacter().ToString() + "|";
		
		return allData;
	}
	
	private void SetTournamentCount(string _allData)
	{
		// Fifteen counters in groups of three (play, win, lose) for total, Open, Grand Prix,
		// Master Series and World Cup, in the order GetTournamentCount writes them.
		string[] currentData  = _allData.Split('|');
		
		SetTotalPlay(int.Parse(currentData[0]));
		SetTotalWin(int.Parse(currentData[1]));
		SetTotalLose(int.Parse(currentData[2]));
		
		SetTotalPlayOpen(int.Parse(currentData[3]));
		SetTotalWinOpen(int.Parse(currentData[4]));
		SetTotalLoseOpen(int.Parse(currentData[5]));
		
		SetTotalPlayGrand(int.Parse(currentData[6]));
		SetTotalWinGrand(int.Parse(currentData[7]));
		SetTotalLoseGrand(int.Parse(currentData[8]));

		SetTotalPlayMaster(int.Parse(currentData[9]));
		SetTotalWinMaster(int.Parse(currentData[10]));
		SetTotalLoseMaster(int.Parse(currentData[11]));

		SetTotalPlayWorldCup(int.Parse(currentData[12]));
		SetTotalWinWorldCup(int.Parse(currentData[13]));
		SetTotalLoseWorldCup(int.Parse(currentData[14]));
	}
	
	private string GetTournamentCount()
	{
		string allData = 
			GetTotalPlay().ToString() + "|" + 
				GetTotalWin().ToString() + "|" + 
				GetTotalLose().ToString() + "|" + 
				
				GetTotalPlayOpen().ToString() + "|" +
				GetTotalWinOpen().ToString() + "|" +
				GetTotalLoseOpen().ToString() + "|" +
				
				GetTotalPlayGrand().ToString() + "|" +
				GetTotalWinGrand().ToString() + "|" +
				GetTotalLoseGrand().ToString() + "|" +
				
				GetTotalPlayMaster().ToString() + "|" +
				GetTotalWinMaster().ToString() + "|" +
				GetTotalLoseMaster().ToString() + "|" +
				
				GetTotalPlayWorldCup().ToString() + "|" +
				GetTotalWinWorldCup().ToString() + "|" +
				GetTotalLoseWorldCup().ToString() + "|";
		
		return allData;
	}
	
	private void SetEventInfoData(string _allData)
	{
		// Seven fields in GetEventInfoData's order (id, coin reward, gold reward, country, event
		// type, cost, places), passed on in that same order. A fresh TournamentEventInfo replaces
		// the stored one.
		string[] currentData  = _allData.Split('|');
		
		TournamentEventInfo eventInfo = new TournamentEventInfo();

		eventInfo.SetTournamentEventInfo(
			int.Parse(currentData[0]),
			int.Parse(currentData[1]),
			int.Parse(currentData[2]),
			(Country) (int.Parse(currentData[3])),
			(TournamentType) (int.Parse(currentData[4])),
			int.Parse(currentData[5]),
			(TournamentPlaces) (int.Parse(currentData[6])));	

		SetCurrentEventInfo(eventInfo);
	}
	
	private string GetEventInfoData()
	{
		string allData = 
			GetCurrentEventInfo().GetId().ToString() + "|" + 
				GetCurrentEventInfo().GetRewardCoin().ToString() + "|" + 
				GetCurrentEventInfo().GetRewardGold().ToString() + "|" +  
				((int) GetCurrentEventInfo().GetCountry()).ToString() + "|" +  
				((int) GetCurrentEventInfo().GetEventType()).ToString() + "|" +
				 GetCurrentEventInfo().GetCost().ToString() + "|" + 
				((int) GetCurrentEventInfo().GetCurrentPlaces()).ToString() + "|";
		
		return allData;
	}
	
	private void SetFullListData(string _allData)
	{
		// RemoveEmptyEntries makes an empty stored string load as an empty list, and "5|12|3" load
		// as [5, 12, 3]. Because SetFullList also resets the current list to a copy,
		// LoadCurrentList must run after LoadFullList to keep the saved current list.
		string[] currentData  = _allData.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
		
		List<int> fullList = new List<int>();
		
		foreach(string _data in currentData)
		{
			fullList.Add(int.Parse(_data));
		}
		
		SetFullList(fullList);
	}
	
	private string GetFullListData()
	{
		List<int> currentValue = GetFullList();
		string allData;

		string[] allTemp = new string[currentValue.Count];

		for(int i = 0; i < currentValue.Count; i++)
		{
			allTemp[i] = currentValue[i].ToString();
		}

		// Joined without a trailing separator, unlike the fixed-field strings: [5, 12, 3] becomes
		// "5|12|3".
		allData = string.Join("|", allTemp);
		
		return allData;
	}
	
	private void SetCurrentListData(string _allData)
	{
		// Same format as the full list; SetCurrentList then recomputes the challenger from index
		// 1.
		string[] currentData  = _allData.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
		
		List<int> currentList = new List<int>();
		
		foreach(string _data in currentData)
		{
			currentList.Add(int.Parse(_data));
		}
		
		SetCurrentList(currentList);
	}
	
	private string GetCurrentListData()
	{
		List<int> currentValue = GetCurrentList();
		string allData;
		
		string[] allTemp = new string[currentValue.Count];
		
		for ( int i = 0; i < currentValue.Count; i++)
		{
			allTemp[i] = currentValue[i].ToString();
		}
		
		allData = string.Join("|", allTemp);
		
		return allData;
	}

    private void SetWorldCupData(string _allData)
    {
        // This split keeps empty entries, so an empty stored string adds one empty date. Loaded
        // dates are merged into the existing list rather than replacing it, and
        // SetWorldCupFinished skips duplicates.
        string[] currentData = _allData.Split('|');

        List<string> currentList = new List<string>();

        for (int i = 0; i < currentData.Length; i++)
        {
            SetWorldCupFinished(currentData[i]);
        }
    }

    private string GetWorldCupData()
    {
        List<string> currentValue = GetWorldCupFinished();
        string allData;

        string[] allTemp = new string[currentValue.Count];

        for (int i = 0; i < currentValue.Count; i++)
        {
            allTemp[i] = currentValue[i];
        }

        allData = string.Join("|", allTemp);

        return allData;
    }

   
    /// <summary>
    /// Each Save method sets one DataKey and then calls SaveKey, so every call writes to storage at
    /// once.
    /// </summary>
    public void SaveTournamentData()
	{
        SaveManager.SetKey(DataKey.KEY_TOURNAMENT_DATA, GetTournamentData());
        SaveManager.SaveKey();       
    }
	
	public void SaveTournamentCount()
	{
        SaveManager.SetKey(DataKey.KEY_TOURNAMENT_COUNT, GetTournamentCount());
        SaveManager.SaveKey();
    }
	
	public void SaveEventInfo()
	{
        SaveManager.SetKey(DataKey.KEY_EVENT_INFO, GetEventInfoData());
        SaveManager.SaveKey();
    }
	
	public void SaveFullList()
	{
        SaveManager.SetKey(DataKey.KEY_FULL_LIST, GetFullListData());
        SaveManager.SaveKey();
    }
	
	public void SaveCurrentList()
	{
        SaveManager.SetKey(DataKey.KEY_CURRENT_LIST, GetCurrentListData());
        SaveManager.SaveKey();
    }

    public void SaveWorldCupFinished()
    {
        SaveManager.SetKey(DataKey.KEY_TOURNAMENT_WORLD_CUP_FINISHED, GetWorldCupData());
        SaveManager.SaveKey();
    }

    public void LoadTournamentData()
	{
        // A missing key (null) seeds storage with the current in-memory values instead of parsing.
        // Otherwise the stored string is parsed and overwrites the in-memory state; the other Load
        // methods follow the same pattern.
        if (SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_DATA) == null)
        {
            SaveTournamentData();
        }
        else
        {
            SetTournamentData(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_DATA));
        }        
    }
	
	public void LoadTournamentCount()
	{
        if (SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_COUNT) == null)
        {
            SaveTournamentCount();
        }
        else
        {
            SetTournamentCount(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_COUNT));
        }
    }
	
	public void LoadEventInfo()
	{
        if (SaveManager.GetKey<string>(DataKey.KEY_EVENT_INFO) == null)
        {
            SaveEventInfo();
        }
        else
        {
            SetEventInfoData(SaveManager.GetKey<string>(DataKey.KEY_EVENT_INFO));
        }
    }
	
	public void LoadFullList()
	{
        if (SaveManager.GetKey<string>(DataKey.KEY_FULL_LIST) == null)
        {
            SaveFullList();
        }
        else
        {
            SetFullListData(SaveManager.GetKey<string>(DataKey.KEY_FULL_LIST));
        }
    }
	
	public void LoadCurrentList()
	{
        if (SaveManager.GetKey<string>(DataKey.KEY_CURRENT_LIST) == null)
        {
            SaveCurrentList();
        }
        else
        {
            SetCurrentListData(SaveManager.GetKey<string>(DataKey.KEY_CURRENT_LIST));
        }
    }

    public void LoadWorldCupFinished()
    {
        if (SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_WORLD_CUP_FINISHED) == null)
        {
            SaveWorldCupFinished();
        }
        else
        {
            SetWorldCupData(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_WORLD_CUP_FINISHED));
        }
    }
    #endregion
}
