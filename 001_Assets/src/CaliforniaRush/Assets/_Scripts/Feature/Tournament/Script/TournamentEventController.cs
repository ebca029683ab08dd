/*
 * Runs the tournament flow on top of TournamentDataManager. It loads the monthly event calendars
 * and builds each day's three event offers. It generates a shuffled opponent bracket and thins it
 * after each won match. When an event ends it settles rewards, World Cup completion and character
 * unlocks. Its four Action fields are wired to private handlers in Awake and invoked by
 * TournamentManager, and MatchEnd can itself raise OnEventEnd. Progress and opponent lists live in
 * TournamentDataManager and are saved after each step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TournamentEventController : MonoBehaviour
{
	public Action OnMatchEnd;

	public Action OnEventEnd;

	public Action OnSetFullOpponentList;

	public Action OnSetFutureOpponentList;

	/// <summary>
	/// Calendar assets loaded from Resources, read as one entry per month by indexing with month
	/// minus one.
	/// </summary>
	private TournamentEventData[] eventCalender;

	private TournamentEventData eventData;

	private bool isUnlocking;

	private void Awake()
	{
		InitEventData();
		AddEventListener();
	}

	private void InitEventData()
	{
		eventCalender = Resources.LoadAll<TournamentEventData>("Data/Tournament");
		// Picks the asset for the current month, so March reads index 2.
		eventData = eventCalender[DateTimeController.GetCurrentTime().Month - 1];
	}

	private void AddEventListener()
	{
		OnMatchEnd += MatchEnd;
		OnEventEnd += EventEnd;
		OnSetFullOpponentList += SetFullOpponentList;
		OnSetFutureOpponentList += SetFutureOpponentList;
	}

	private void RemoveEventListener()
	{
		OnMatchEnd -= MatchEnd;
		OnEventEnd -= EventEnd;
		OnSetFullOpponentList -= SetFullOpponentList;
		OnSetFutureOpponentList -= SetFutureOpponentList;
	}

	/// <summary>
	/// Returns the three events of the day that sits _day entries into the week list from now. That
	/// day's month selects the calendar, and its day of month minus one selects the entry in
	/// allDays. Reward, gold, cost and places come from TournamentTypeData by event type, and the
	/// ids are 0, 1 and 2 in order.
	/// </summary>
	public List<TournamentEventInfo> GetEventInfos(int _day)
	{
		List<TournamentEventInfo> tempList = new List<TournamentEventInfo>();
		List<DateTime> tempDate = DateTimeController.GetWeekListFromNow();
		TournamentEventData eventData = eventCalender[tempDate[_day].Month - 1];
		TournamentEventInfo tempInfo;

		tempInfo = new TournamentEventInfo();
		tempInfo.SetTournamentEventInfo(0, TournamentTypeData.GetRewardCoin(eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.type), TournamentTypeData.GetRewardGold(eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.type), eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.country, eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.type, TournamentTypeData.GetCost(eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.type), TournamentTypeData.GetPlaces(eventData.allDays[(tempDate[_day].Day - 1)].firstEvent.type));
		tempList.Add(tempInfo);

		// Reusing tempInfo works because it is a struct: each Add stored a copy, so overwriting it
		// leaves the earlier entry unchanged.
		tempInfo.SetTournamentEventInfo(1, TournamentTypeData.GetRewardCoin(eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.type), TournamentTypeData.GetRewardGold(eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.type), eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.country, eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.type, TournamentTypeData.GetCost(eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.type), TournamentTypeData.GetPlaces(eventData.allDays[(tempDate[_day].Day - 1)].secondEvent.type));
		tempList.Add(tempInfo);

		tempInfo.SetTournamentEventInfo(2, TournamentTypeData.GetRewardCoin(eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.type), TournamentTypeData.GetRewardGold(eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.type), eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.country, eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.type, TournamentTypeData.GetCost(eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.type), TournamentTypeData.GetPlaces(eventData.allDays[(tempDate[_day].Day - 1)].thirdEvent.type));
		tempList.Add(tempInfo);

		return tempList;
	}

	/// <summary>
	/// Handles a won match. The bracket is thinned before TournamentDataManager.MatchEnd runs, and
	/// if no places remain afterwards, the event is over.
	/// </summary>
	private void MatchEnd()
	{
		SetFutureOpponentList();

		TournamentDataManager.GetInstance().MatchEnd();

		if(TournamentDataManager.GetInstance().GetCurrentPlaces() == TournamentPlaces.None)
		{
			// When GetIsUnlocking is set, finishing the event lowers the rank number by one, and
			// the rank is then kept at 1 or higher.
			if(TournamentDataManager.GetInstance().GetIsUnlocking())
				TournamentDataManager.GetInstance().SetCurrentRank(TournamentDataManager.GetInstance().GetCurrentRank() - 1);

			if(TournamentDataManager.GetInstance().GetCurrentRank() < 1)
				TournamentDataManager.GetInstance().SetCurrentRank(1);

			// EventEnd runs, including its own saves, before the match state and lists are saved
			// below.
			if(OnEventEnd != null)
				OnEventEnd();
		}

		TournamentDataManager.GetInstance().SetMatchState();
		TournamentDataManager.GetInstance().SaveTournamentData();
		TournamentDataManager.GetInstance().SaveCurrentList();
	}

	/// <summary>
	/// Closes an event. It is reached on a loss through TournamentManager, or after the last win
	/// through MatchEnd. Coins and gold are paid unless the reward flag is already set.
	/// </summary>
	private void EventEnd()
	{
		if(!TournamentDataManager.GetInstance().GetIsGetReward())
		{
			Debug.Log("TOURNAMENT EVENT END" + TournamentDataManager.GetInstance().GetIsGetReward());
			CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(TournamentDataManager.GetInstance().GetRewardCoin(), true);
			CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(TournamentDataManager.GetInstance().GetRewardGold(), true);
		}

		// A World Cup counts as finished only when it was won with no places left. The date is
		// stored as dd/MM/yyyy.
		if(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.World_Cup && TournamentDataManager.GetInstance().GetCurrentPlaces() == TournamentPlaces.None && TournamentDataManager.GetInstance().GetMatchState() == MatchState.Win)
		{
			TournamentDataManager.GetInstance().SetWorldCupFinished(DateTimeController.GetCurrentTime().Date.ToString("dd/MM/yyyy"));
		}
			
		Debug.Log(TournamentDataManager.GetInstance().GetTotalWin());
		Debug.Log(TournamentDataManager.GetInstance().GetMatchState());
		Debug.Log("Unlock " + DataManager.Instance.GetCharacterDataByUnlockAt(TournamentDataManager.GetInstance().GetTotalWin() + 1));
		// If a character unlocks at total wins plus one and the match was won, an alert quoting
		// the current rank is shown. RankUpCallback runs when the alert is confirmed.
		if(DataManager.Instance.GetCharacterDataByUnlockAt(TournamentDataManager.GetInstance().GetTotalWin() + 1) && TournamentDataManager.GetInstance().GetMatchState() == MatchState.Win)
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("mes_tournament_1") + "\n" + LanguageManager.Instance.GetText("mes_tournament_2") + " " + TournamentDataManager.GetInstance().GetCurrentRank() + "!", LanguageManager.Instance.GetText("ok"), string.Empty, RankUpCallback, null, true);

		// The result is recorded from the match state before ResetProgress runs.
		RecordTournament();
		TournamentDataManager.GetInstance().ResetProgress();
		TournamentDataManager.GetInstance().SaveTournamentData();
		TournamentDataManager.GetInstance().SaveTournamentCount();
		TournamentDataManager.GetInstance().SaveWorldCupFinished();
	}

	/// <summary>
	/// Closes the alert. On first reaching rank 1, it marks the game finished, hides the top banner
	/// and loads the JackpotGame scene.
	/// </summary>
	private void RankUpCallback()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);

		if(TournamentDataManager.GetInstance().GetCurrentRank() == 1 && !TournamentDataManager.GetInstance().GetFinishGame())
		{
			TournamentDataManager.GetInstance().SetFinishGame(true);
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);
			SceneManager.GetInstance().LoadLevel((int)Scene.JackpotGame);
		}
	}

	private void RecordTournament()
	{
		TournamentDataManager.GetInstance().SetTournamentEnd(TournamentDataManager.GetInstance().GetMatchState());
		TournamentDataManager.GetInstance().SaveTournamentCount();
	}

	/// <summary>
	/// Prepares a new bracket. The unlock target is the character whose UnlockAt equals total wins
	/// plus one, provided the player does not own it yet; otherwise it is 0. The generated list,
	/// sized by the current places, becomes both the full and the current list.
	/// </summary>
	private void SetFullOpponentList()
	{
	 	int tempTotalWin = TournamentDataManager.GetInstance().GetTotalWin() + 1;

		if(DataManager.Instance.GetCharacterDataByUnlockAt(tempTotalWin) != null)
		{
			if(!PlayerDataManager.Instance.unlockedCharacterList.Contains(DataManager.Instance.GetCharacterDataByUnlockAt(tempTotalWin).ID))
				TournamentDataManager.GetInstance().SetUnlockedCharacter(DataManager.Instance.GetCharacterDataByUnlockAt(tempTotalWin).ID);
			else
				TournamentDataManager.GetInstance().SetUnlockedCharacter(0);
		}
		else
			TournamentDataManager.GetInstance().SetUnlockedCharacter(0);

		TournamentDataManager.GetInstance().SetFullList(GenerateOpponentList((int)TournamentDataManager.GetInstance().GetCurrentPlaces()));
		TournamentDataManager.GetInstance().SetCurrentList(TournamentDataManager.GetInstance().GetFullList());
	}

	/// <summary>
	/// Advances the current list by one round. Entries are read as pairs (2k, 2k+1), with the
	/// player in pair 0. One member of every other pair is dropped at random, walking from the
	/// highest pair down so lower indices do not shift.
	/// </summary>
	private void SetFutureOpponentList()
	{
		if(TournamentDataManager.GetInstance().GetCurrentList() != null)
		{
			List<int> tempList = new List<int>();

			foreach(int i in TournamentDataManager.GetInstance().GetCurrentList())
			{
				tempList.Add(i);
			}

			// With an unlock, the last pair is held back. For 8 entries, pairs 2 and 1 each lose
			// one member, leaving 6; then index 4 is removed, so the unlock character in the last
			// slot goes through.
			if(TournamentDataManager.GetInstance().GetIsUnlocking())
			{
				for(int i = tempList.Count/2 - 2; i > 0; i--)
				{
					if(GetWinner())
						tempList.RemoveAt(i * 2);
					else
						tempList.RemoveAt(i * 2 + 1);
				}

				if(tempList.Count > 2)
					tempList.RemoveAt(tempList.Count - 2);
			}
			else
			{
				// For 8 entries, pairs 3, 2 and 1 each lose a member, leaving 5 with the player's
				// pair untouched.
				for(int i = tempList.Count/2 - 1; i > 0; i--)
				{
					if(GetWinner())
						tempList.RemoveAt(i * 2);
					else
						tempList.RemoveAt(i * 2 + 1);
				}
			}
				
			TournamentDataManager.GetInstance().SetCurrentList(tempList);
		}
	}

	/// <summary>
	/// Builds a bracket of _total entries: the player (ID 0) first, then _total - 1 opponents. The
	/// opponents are a random permutation of a window of the level-sorted characters with Level at
	/// most 900, and the window is placed by the player's rank.
	/// </summary>
	private List<int> GenerateOpponentList(int _total)
	{
		List<int> tempFullList = new List<int>();
		List<int> tempOpponentList = new List<int>();

		tempOpponentList.Add(0);

		int tempOffRange = 0;
		int tempStartOppID = 0;

		foreach(CharacterData _char in DataManager.Instance.GetLevelSortedCharacterDataList())
		{
			if(_char.Level <= 900)
				tempFullList.Add(_char.ID);
		}

		// tempOffRange is 32 minus the current rank, and near either end the window is pinned.
		// With 8 places and rank 10 the start is 6, so indices 5 to 11 are used. Rank 2 gives
		// start 1, and rank 30 gives start 25.
		tempOffRange = 32 - TournamentDataManager.GetInstance().GetCurrentRank();

		switch(_total)
		{
			case 8:
				
			if(tempOffRange < 4)
				tempStartOppID = 25;
			else if(tempOffRange > 27)
				tempStartOppID = 1;
			else
				tempStartOppID = TournamentDataManager.GetInstance().GetCurrentRank() - 4;

			break;

			case 16:
					
			if(tempOffRange < 8)
				tempStartOppID = 17;
			else if(tempOffRange > 23)
				tempStartOppID = 1;
			else
				tempStartOppID = TournamentDataManager.GetInstance().GetCurrentRank() - 8;
			
			break;

			case 32:
	
			tempStartOppID = 1;
				
			break;
		}

		// Partial Fisher-Yates shuffle over the window. Each step picks a random index in the
		// unused part of the window (Random.Range excludes its int maximum) and adds that
		// character. The slot's previous occupant is then moved into the picked place.
		for(int i = 0; i <= _total - 2; i++)
		{
			int temp = tempFullList[tempStartOppID + i - 1];
			int randomNumb = UnityEngine.Random.Range(tempStartOppID + i - 1, tempStartOppID + _total - 2);
			tempOpponentList.Add(tempFullList[randomNumb]);
			tempFullList[randomNumb] = temp;
		}

		tempOpponentList = RearrangeOpponent(tempOpponentList);

		return tempOpponentList;
	}

	/// <summary>
	/// When unlocking, makes the unlock character the last entry. It is swapped there if already
	/// drawn; otherwise it replaces the last opponent.
	/// </summary>
	private List<int> RearrangeOpponent(List<int> _tempList)
	{
		if(TournamentDataManager.GetInstance().GetIsUnlocking())
		{
			for(int i = 0; i < _tempList.Count; i++)
			{
				if(_tempList[i] == TournamentDataManager.GetInstance().GetUnlockedCharacter())
				{
					int temp = _tempList[_tempList.Count - 1];
					_tempList[i] = temp;
					_tempList[_tempList.Count - 1] = TournamentDataManager.GetInstance().GetUnlockedCharacter();
					return _tempList;
				}
			}

			_tempList.RemoveAt(_tempList.Count - 1);
			_tempList.Add(TournamentDataManager.GetInstance().GetUnlockedCharacter());
		}

		return _tempList;
	}

	/// <summary>
	/// True when a draw from 1 to 99 is below 50, which is 49 of the 99 values.
	/// </summary>
	private bool GetWinner()
	{
		return UnityEngine.Random.Range(1, 100) < 50;
	}
}
