/*
 * Front end for the tournament screens. Awake adds a TournamentEventController to the same object.
 * The public methods either forward to that controller (event lists, match end, opponent lists) or
 * lay out and fill UI: bracket cards, match and stat panels, and the ranking table. Filling the
 * ranking also recomputes the player's rank and unlocks characters from that rank on, so it
 * changes saved player data, not only the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TournamentManager : MonoBehaviour
{
	private DateTime previousTime;
	private DateTime currentTime;
	private List<DateTime> currentWeeklyDate;

	private TournamentEventController eventController;

	private void Awake()
	{
		// AddComponent runs the controller's Awake at once on an active object, so its Actions are
		// hooked up before any method here invokes them.
		eventController = gameObject.AddComponent<TournamentEventController>();
	}

	/// <summary>
	/// Time never goes backwards within this instance: if the clock reports an earlier time than
	/// the last one returned, that last time is returned again.
	/// </summary>
	public DateTime GetCurrentTime()
	{
		currentTime = DateTimeController.GetCurrentTime();

		if(currentTime >= previousTime)
			previousTime = currentTime;
		else
			currentTime = previousTime;

		return currentTime;
	}

	public List<DateTime> GetWeeklyDate()
	{
		return DateTimeController.GetWeekListFromNow();
	}

	public List<TournamentEventInfo> GetCurrentTournamentList(int _day)
	{
		return eventController.GetEventInfos(_day);
	}

	/// <summary>
	/// True if any of the day's three events is a World Cup.
	/// </summary>
	public bool GetGotWorldCup(int _day)
	{
		foreach(TournamentEventInfo infos in eventController.GetEventInfos(_day))
		{
			if(infos.GetEventType() == TournamentType.World_Cup)
				return true;
		}

		return false;
	}

	/// <summary>
	/// A win thins the bracket and may end the event; a loss ends the event directly; None does
	/// nothing.
	/// </summary>
	public void MatchEnd()
	{
		switch(TournamentDataManager.GetInstance().GetMatchState())
		{
			case MatchState.Win:
				eventController.OnMatchEnd();
				break;

			case MatchState.Lose:
				eventController.OnEventEnd();
				break;

			case MatchState.None:
				break;
		}

	}

	public void SetFullOpponentList()
	{
		eventController.OnSetFullOpponentList();
	}

	public void SetFutureOpponentList()
	{
		eventController.OnSetFutureOpponentList();
	}

	/// <summary>
	/// Lays out an empty bracket. Each row holds two cards side by side, and each card holds two
	/// competitors, so 16 challengers give 4 rows and 8 cards.
	/// </summary>
	public void ShowCompetitorList(Text _title, RectTransform _scrollView, RectTransform _prefab)
	{
		GameObject tempObject = null;
		GameObject tempObject2 = null;
		Vector2 tempSpawnPos = Vector2.zero;
		Vector2 tempSpawnPos2 = Vector2.zero;
		int tempRow = TournamentDataManager.GetInstance().GetFullTotalChallenger()/4;
		Vector2 tempScrollSize = _scrollView.sizeDelta;
		Vector2 initialSpawnPos = new Vector2(-_prefab.rect.width/2 - 23.0f, -_prefab.rect.height/2 - 6.0f);

		_title.text = LanguageManager.Instance.GetText("top") + " " + TournamentDataManager.GetInstance().GetFullTotalChallenger().ToString();
			
		// The scroll area keeps its size for up to two rows and grows by one card height plus 7
		// for each further row.
		if(tempRow > 2)
			tempScrollSize.y += (_prefab.rect.height + 7.0f) * (tempRow - 2);

		_scrollView.sizeDelta = tempScrollSize;

		for (int row = 0; row < tempRow; row++) 
		{
			tempObject = Instantiate(_prefab.gameObject) as GameObject;
			tempObject.transform.SetParent(_scrollView.transform);
			tempObject.transform.localScale = Vector3.one;
			tempSpawnPos = new Vector2(initialSpawnPos.x, initialSpawnPos.y - (_prefab.rect.height + 4.8f) * row);
			tempObject.transform.localPosition = tempSpawnPos;

			tempObject2 = Instantiate(_prefab.gameObject) as GameObject;
			tempObject2.transform.SetParent(_scrollView.transform);
			tempObject2.transform.localScale = Vector3.one;
			tempSpawnPos2 = new Vector2(initialSpawnPos.x + (_prefab.rect.width + 54.0f), initialSpawnPos.y - (_prefab.rect.height + 4.8f) * row);
			tempObject2.transform.localPosition = tempSpawnPos2;
		}
	}

	/// <summary>
	/// Children come back in hierarchy order, matching the left-then-right order of
	/// ShowCompetitorList, so card n shows full-list entries 2n and 2n+1.
	/// </summary>
	public void SetCompetitorList(RectTransform _scrollView, Sprite _sprite = null)
	{
		TournamentCompetitor[] icObj = _scrollView.GetComponentsInChildren<TournamentCompetitor>();

		// With a sprite, only the player's slot on the first card is filled; a second call without
		// a sprite fills the challengers.
		if(_sprite != null)
			icObj[0].SetPlayer(_sprite);
		else
		{
			for(int row = 0; row < icObj.Length; row++)
			{
				// Skips player one of card 0, which is the player's slot.
				if(row != 0)
					icObj[row].SetPlayerOne(TournamentDataManager.GetInstance().GetFullListChallenger(row * 2));

				icObj[row].SetPlayerTwo(TournamentDataManager.GetInstance().GetFullListChallenger(row * 2 + 1));
				// Anyone no longer in the current list is dimmed.
				icObj[row].SetDim(TournamentDataManager.GetInstance().GetCurrentList().Contains(icObj[row].GetPlayerOne()), TournamentDataManager.GetInstance().GetCurrentList().Contains(icObj[row].GetPlayerTwo()));
			}
		}
	}

	public void DisplayMatchInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent, TournamentMatchInfo _stadium, Sprite _sprite = null)
	{
		// Follows the same two-pass pattern: a sprite fills only the player panel; otherwise the
		// opponent and stadium panels come from the current challenger and country.
		if(_sprite != null)
			_player.SetPlayerInfo(_sprite);
		else
		{
			_opponent.SetMatchInfo(TournamentDataManager.GetInstance().GetCurrentChallenger());
			_stadium.SetStadiumInfo(TournamentDataManager.GetInstance().GetCountry());
		}
	}

	public void DisplayStatInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent)
	{
		// ID 0 is the player's character.
		_player.SetStat(0);
		_opponent.SetStat(TournamentDataManager.GetInstance().GetCurrentChallenger());
	}

	public void ResetStatInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent)
	{
		_player.ResetStat();
		_opponent.ResetStat();
	}

	/// <summary>
	/// Builds 33 ranking rows, and the scroll area grows by 26 row heights beyond its given size.
	/// Even rows get a transparent background.
	/// </summary>
	public void ShowRankingList(RectTransform _scrollView, RectTransform _prefab)
	{
		int total = 33;
		Vector2 tempScrollSize = _scrollView.sizeDelta;
		Vector2 initialSpawnPos = new Vector2(0.0f, -_prefab.rect.height/2);

		tempScrollSize.y += (_prefab.rect.height) * (total - 7);
		_scrollView.sizeDelta = tempScrollSize;

		for (int i = 0; i < total; i++) 
		{
			GameObject tempObject = Instantiate(_prefab.gameObject) as GameObject;
			tempObject.transform.SetParent(_scrollView.transform);
			tempObject.transform.localScale = Vector3.one;
			Vector2 tempSpawnPos = new Vector2(initialSpawnPos.x, initialSpawnPos.y - (_prefab.rect.height) * i);
			tempObject.transform.localPosition = tempSpawnPos;

			if(i % 2 == 0)
				tempObject.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
		}
	}

	/// <summary>
	/// Each character scores 900 plus 100 per UnlockAt step, one step less once total wins have
	/// reached that UnlockAt. The player scores 900 plus 100 per win. With 3 wins, UnlockAt 3 gives
	/// 1100, UnlockAt 4 gives 1300, and the player gets 1200.
	/// </summary>
	public void SetRankingList(RectTransform _scrollView)
	{
		TournamentRanking[] trObj = _scrollView.GetComponentsInChildren<TournamentRanking>();
		List<string> tempNameList = new List<string>();
		List<int> jsPointList = new List<int>();

		foreach(CharacterData _char in DataManager.Instance.GetLevelSortedCharacterDataList())
		{
			if(_char.Level <= 900)
			{
				tempNameList.Add(_char.FullName);

				if(_char.UnlockAt <= TournamentDataManager.GetInstance().GetTotalWin() && _char.UnlockAt >= 0)
					jsPointList.Add(((_char.UnlockAt - 1) * 100) + 900);
				else
					jsPointList.Add((_char.UnlockAt * 100) + 900);
			}
		}

		// The rank must be settled first, because the player's row is inserted at rank - 1 and
		// unlocking starts from that rank.
		CheckRanking(jsPointList);
		CheckUnlockCharacter();

		tempNameList.Insert(TournamentDataManager.GetInstance().GetCurrentRank() - 1, DataManager.Instance.GetCharacterDataById(0).FullName);
		jsPointList.Insert(TournamentDataManager.GetInstance().GetCurrentRank() - 1, TournamentDataManager.GetInstance().GetTotalWin() * 100 + 900);

		for(int row = 0; row < trObj.Length; row++)
		{
			trObj[row].SetRanking((row + 1).ToString(), tempNameList[row], jsPointList[row].ToString());

			if(trObj[row].GetRanking() == TournamentDataManager.GetInstance().GetCurrentRank())
				trObj[row].HighlightPlayer();
		}
	}

	/// <summary>
	/// Sets the rank to one past the index of the first character the player outscores; if there is
	/// none, the rank stays as it was.
	/// </summary>
	private void CheckRanking(List<int> _jsPointList)
	{
		for(int i = 0; i < _jsPointList.Count; i++ )
		{
			if(TournamentDataManager.GetInstance().GetTotalWin() * 100 + 900 > _jsPointList[i])
			{
				TournamentDataManager.GetInstance().SetCurrentRank(i + 1);
				return;
			}
		}
	}

	/// <summary>
	/// Adds every character with Level below 900, from index rank - 1 onward, to the unlocked list,
	/// skipping those already stored.
	/// </summary>
	private void CheckUnlockCharacter()
	{
		List<CharacterData> characterDataList = new List<CharacterData>();
		List<int> storedList = PlayerDataManager.Instance.unlockedCharacterList;

		foreach(CharacterData _char in DataManager.Instance.GetLevelSortedCharacterDataList())
		{
			if(_char.Level < 900)
				characterDataList.Add(_char);
		}

		for(int i = TournamentDataManager.GetInstance().GetCurrentRank() - 1; i < characterDataList.Count; i++)
		{
			if(!storedList.Contains(characterDataList[i].ID))
				PlayerDataManager.Instance.AddUnlockedCharacterData(characterDataList[i].ID);
		}
	}
}
