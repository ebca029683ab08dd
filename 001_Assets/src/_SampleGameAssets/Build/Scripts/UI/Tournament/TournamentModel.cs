/*
 * Runs the tournament screen as a small state machine over the select, start, competitor, shop and
 * ranking panels. Awake caches scene components and wires this model to the view's events. The
 * view then calls Initialize, ShowDate and CheckTournament: these load the saved tournament data,
 * fill the four-day calendar, and either resume a tournament in progress at START or let the
 * player pick one. Most navigation goes through ButtonPressed, which records the new state,
 * disables the view's buttons and starts a panel transition. That transition's completion callback
 * re-enables the buttons and rebinds next/back through MainBtnState. Picking an event spends coins
 * and saves progress. The shop panel's next button spends energy, stores the match settings in
 * DataManager and loads the match scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TournamentModel : MonoBehaviour 
{
	public PlayerAvatarController playerAvatarController;

	//delegates
	public System.Action<List<TournamentEventInfo>> OnEventShow;

	//other variables
	private System.DateTime selectedDate;
	/// <summary>
	/// Event row chosen in today's list. It is null until OnEventSelected sets it, and
	/// ResetEventInfo(true) clears it again. TournamentStateToStart reads it when a new tournament
	/// begins.
	/// </summary>
	private TournamentEventButton selectedEvent;
	private TournamentManager tournamentManager;
	private TournamentView tournamentView;
	private UIController uiController;
	private JSShopManager jsShopManager;
	private TournamentTopLogo tournamentTopLogo;
	public System.DateTime lastLoginDate;

	/// <summary>
	/// Four dates from TournamentManager.GetWeeklyDate, with index 0 shown as "today". ShowDate
	/// fills this list, and OnDaySelected, SetDate and TournamentStateToStart index into it, so
	/// ShowDate must run before any of them.
	/// </summary>
	private List<System.DateTime> currentWeeklyDate;

	/// <summary>
	/// Panel currently shown. ButtonPressed and CheckTournamentPlaying set it; ShowTournamentState
	/// and MainBtnState read it to decide what to display and how to bind the next/back buttons.
	/// </summary>
	private TournamentState tournamentState;
	/// <summary>
	/// Event list for the selected day, as passed to OnEventShow.
	/// </summary>
	private List<TournamentEventInfo> tournamentEventInfos;
	private TournamentEventButton currentPlayingTournament;
	private TournamentEventInfo currentPlayingEventInfo;

	//sound
	private UIAudio uiAudio;

	//other gameobject reference
	public GameObject competitorUI, rankingUI, informationUI, tournamentListUI;

	/// <summary>
	/// Each lookup finds a scene object by its exact name, so renaming any of those objects makes
	/// GetComponent run on null and throw here.
	/// </summary>
	private void Awake ()
	{
		PlayerDataManager.Instance.IsDefaultPlayerData = false;
		playerAvatarController = GameObject.Find("PlayerAvatar").GetComponent<PlayerAvatarController>();
		tournamentManager = GetComponent<TournamentManager>();
		tournamentView = GetComponent<TournamentView>();
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
		CurrencySystemController.Instance.CurrencySystemManager();
		jsShopManager = GameObject.Find("JSShopManager").GetComponent<JSShopManager>();
		tournamentTopLogo = GameObject.Find("TournamentTopLogo").GetComponent<TournamentTopLogo>();

		DataManager.Instance.LoadCharacterData();

		// Runs last, because it subscribes through tournamentView, which is only cached a few
		// lines above.
		AddEventListener();
	}

	/// <summary>
	/// Raises the stored total wins to 5 when it is below 6. For example, 3 becomes 5, 5 is written
	/// as 5 again, and 6 or more is left untouched.
	/// </summary>
	private void DebugTest()
	{
		if(TournamentDataManager.GetInstance().GetTotalWin() < 6)
		{
			TournamentDataManager.GetInstance().SetTotalWin(5);
		}
	}

	/// <summary>
	/// Two-way wiring: this model listens to the view's events, and the view listens to
	/// OnEventShow. OnDaySelected invokes OnEventShow directly, so this wiring must happen before
	/// ShowDate runs.
	/// </summary>
	private void AddEventListener()
	{
		tournamentView.OnInitialize += Initialize;
		tournamentView.OnButtonPressed += ButtonPressed;
		OnEventShow += tournamentView.EventShow;
		tournamentView.OnShowDate += ShowDate;
		tournamentView.OnCheckTournament += CheckTournament;
	}

	private void Initialize()
	{
		// The avatar image stays hidden until the two-argument SetPlayerAvatarScrrenshot receives
		// the captured sprite through OnCaptureComplete and shows it.
		tournamentView.imgAvatar.SetActive(false);
		playerAvatarController.CreatePlayerAvatar(true);
		playerAvatarController.OnCaptureComplete += SetPlayerAvatarScrrenshot;
		// Saved data is loaded before MatchEnd and the ranking list, so both of those see the
		// stored values.
		TournamentDataManager.GetInstance().LoadTournamentData();
		TournamentDataManager.GetInstance().LoadTournamentCount();
		TournamentDataManager.GetInstance().LoadWorldCupFinished();
		TournamentDataManager.GetInstance().LoadEventInfo();

		tournamentManager.MatchEnd();
		GetRankingList();
		PlayMusicPlayer();
	}

	/// <summary>
	/// CheckTournamentPlaying decides the state from saved progress. MainBtnState binds the buttons
	/// for that state at once, while the coroutine applies the panel change a frame later.
	/// </summary>
	private void CheckTournament()
	{
		CheckTournamentPlaying();
		StartCoroutine("ShowTournamentState");
		MainBtnState();
	}

	/// <summary>
	/// Only updates DataManager flags. On first load, or when returning from a game, it marks the
	/// application loaded, clears the joined flag and sets the menu-scene flag. If the app is
	/// already loaded and no game was joined, nothing changes.
	/// </summary>
	private void PlayMusicPlayer()
	{
		if(!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame)
		{
			if(!DataManager.Instance.IsApplicationLoaded)
			{
				DataManager.Instance.IsApplicationLoaded = true;
			}

			if(DataManager.Instance.IsJoinedGame)
			{
				DataManager.Instance.IsJoinedGame = false;
			}

			if(!DataManager.Instance.IsMenuScene)
			{
				DataManager.Instance.IsMenuScene = true;
			}
		}
	}

	private void GetRankingList()
	{
		tournamentManager.ShowRankingList(tournamentView.rankingList, tournamentView.rankingListPrefab);
		tournamentManager.SetRankingList(tournamentView.rankingList);
	}

	/// <summary>
	/// Both dates are compared as "dd/MM/yyyy" strings, so the time of day is ignored. When a
	/// tournament is playing and its stored date is not today, the player is alerted, buttons are
	/// disabled until CheckDateButtonCallback, and the progress is reset and saved.
	/// </summary>
	private void CheckDate()
	{
		if(DateTimeController.GetCurrentTime().Date.ToString("dd/MM/yyyy") != TournamentDataManager.GetInstance().GetCurrentDate().Date.ToString("dd/MM/yyyy") && 
			   TournamentDataManager.GetInstance().GetIsPlaying())
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("mes_tournament_3"), 
													   LanguageManager.Instance.GetText("ok"), string.Empty, CheckDateButtonCallback, null, true);
			tournamentView.DisableButton();
			TournamentDataManager.GetInstance().ResetProgress();
			TournamentDataManager.GetInstance().SaveTournamentData();
		}
	}

	private void CheckDateButtonCallback()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		tournamentView.EnableButton();
	}

	/// <summary>
	/// currentWeeklyDate must be assigned before OnDaySelected, which reads it. The first label
	/// always says "today". The others show a translated weekday, then the day number and a suffix.
	/// The "ddd" abbreviation serves as the LanguageManager key and needs at least four dates.
	/// </summary>
	private void ShowDate(Text _date, Text _date1, Text _date2, Text _date3, Text _date4)
	{
		currentWeeklyDate = tournamentManager.GetWeeklyDate();
		OnDaySelected((int)TournamentButton.FIRST_DAY);

		_date.text = LanguageManager.Instance.GetText("calendar") + "\n" + currentWeeklyDate[0].ToString("dd/MM/yy");
		_date1.text = LanguageManager.Instance.GetText(currentWeeklyDate[0].ToString("ddd")) + "\n" + LanguageManager.Instance.GetText("today");
		_date2.text = LanguageManager.Instance.GetText(currentWeeklyDate[1].ToString("ddd")) + "\n" + currentWeeklyDate[1].Day + SetDate(1);
		_date3.text = LanguageManager.Instance.GetText(currentWeeklyDate[2].ToString("ddd")) + "\n" + currentWeeklyDate[2].Day + SetDate(2);
		_date4.text = LanguageManager.Instance.GetText(currentWeeklyDate[3].ToString("ddd")) + "\n" + currentWeeklyDate[3].Day + SetDate(3);

		// All four trophies are hidden first, so a day that no longer has a world cup win loses
		// its trophy when the calendar is redrawn.
		tournamentView.firstDayTrophy.SetActive(false);
		tournamentView.secondDayTrophy.SetActive(false);
		tournamentView.thirdDayTrophy.SetActive(false);
		tournamentView.fourthDayTrophy.SetActive(false);

		if(tournamentManager.GetGotWorldCup(0))
			tournamentView.firstDayTrophy.SetActive(true);
		if(tournamentManager.GetGotWorldCup(1))
			tournamentView.secondDayTrophy.SetActive(true);
		if(tournamentManager.GetGotWorldCup(2))
			tournamentView.thirdDayTrophy.SetActive(true);
		if(tournamentManager.GetGotWorldCup(3))
			tournamentView.fourthDayTrophy.SetActive(true);
	}

	/// <summary>
	/// Maps the day number of currentWeeklyDate[_date] to a suffix string. For example, day 21
	/// gives "st" and day 4 falls through to "th".
	/// </summary>
	private string SetDate(int _date)
	{
		string date = string.Empty;
		if(currentWeeklyDate[_date].Day == 1 || currentWeeklyDate[_date].Day == 11 || currentWeeklyDate[_date].Day == 21 || currentWeeklyDate[_date].Day == 31)
		{
			date = "st";
		}
		else if(currentWeeklyDate[_date].Day == 2 || currentWeeklyDate[_date].Day == 12 || currentWeeklyDate[_date].Day == 22)
		{
			date = "nd";
		}
		else if(currentWeeklyDate[_date].Day == 3 || currentWeeklyDate[_date].Day == 13 || currentWeeklyDate[_date].Day == 23)
		{
			date = "rd";
		}
		else
		{
			date = "th";
		}
		return date;
	}

	/// <summary>
	/// Waits one frame before acting on tournamentState. States other than SELECT and START do
	/// nothing here.
	/// </summary>
	private IEnumerator ShowTournamentState()
	{
		yield return null;
		switch(tournamentState)
		{
		case TournamentState.SELECT:
			ButtonPressed((int)TournamentButton.TO_SELECT);
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0f);
			break;
		case TournamentState.START:
			tournamentManager.ResetStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
			tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
			ButtonPressed((int)TournamentButton.TO_START);
			tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
			SetPlayerAvatarScrrenshot();
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0f);
			// ChangeTopLogo removes itself when it runs, so it fires once after the banner
			// transition.
			CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += ChangeTopLogo;
			break;
		}
	}

	/// <summary>
	/// One-shot handler for the currency banner transition: it captures the avatar sprite,
	/// unsubscribes, and then shows the logo for the stored country.
	/// </summary>
	private void ChangeTopLogo()
	{
		playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= ChangeTopLogo;
		tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
	}

	/// <summary>
	/// Every navigation case disables the view's buttons before changing state, and each transition
	/// callback re-enables them. Day and event values are passed on as raw ints, because
	/// OnDaySelected and OnEventSelected work out indices from them. A value that matches no case
	/// does nothing.
	/// </summary>
	private void ButtonPressed(int _button)
	{
		switch((TournamentButton)_button)
		{
		case TournamentButton.TO_SELECT:
			tournamentView.DisableButton();
			tournamentState = TournamentState.SELECT;
			uiAudio.OnUITransition();
			TournamentStateToSelect(0f);
			break;
		case TournamentButton.TO_START:
			tournamentView.DisableButton();
			tournamentState = TournamentState.START;
			TournamentStateToStart(0f);
			break;
		case TournamentButton.TO_SHOW_COMPETITOR:
			tournamentView.DisableButton();
			tournamentState = TournamentState.COMPETITOR;
			uiController.ActivateUI(false, "Tournament Info");
			uiAudio.OnUITransition();
			TournamentStateToCompetitor();
			break;
		case TournamentButton.TO_JS_SHOP:
			tournamentView.DisableButton();
			tournamentState = TournamentState.JSSHOP;
			uiController.ActivateUI(false, "Tournament Info");
			uiAudio.OnUITransition();
			TournamentStateToShop();
			break;
		case TournamentButton.TO_RANKING:
			tournamentView.DisableButton();
			tournamentState = TournamentState.RANKING;
			uiController.ActivateUI(false, "Tournament List");
			uiAudio.OnUITransition();
			TournamentStateToRanking();
			break;
		case TournamentButton.FIRST_DAY:
		case TournamentButton.SECOND_DAY:
		case TournamentButton.THIRD_DAY:
		case TournamentButton.FORTH_DAY:
			OnDaySelected(_button);
			break;
		case TournamentButton.FIRST_EVENT:
		case TournamentButton.SECOND_EVENT:
		case TournamentButton.THIRD_EVENT:
			OnEventSelected(_button);
			break;
		}
	}

	/// <summary>
	/// Hides the ranking and list panels, shows the list, and clears earlier completion callbacks
	/// so that only TournamentStateToSelectCallback runs when the slide-in ends.
	/// </summary>
	private void TournamentStateToSelect (float _delay)
	{
		DisableUI();
		EnableUI("TournamentList");
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI(true, _delay, "Tournament List");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(TournamentStateToSelectCallback);
	}

	private void TournamentStateToSelectCallback()
	{
		TipBoxManager.Instance.ShowTipBox(SceneState.SELECTTOURNAMENT);
		MainBtnState();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	/// <summary>
	/// When no tournament is in progress, this starts a new one. It requires selectedEvent to be
	/// set and records currentWeeklyDate[0] as the start date along with the event's places. When
	/// resuming, the saved lists were already loaded in CheckTournamentPlaying.
	/// </summary>
	private void TournamentStateToStart (float _delay)
	{
		DisableUI();
		EnableUI("Information");
		tournamentManager.ResetStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
		if(!TournamentDataManager.GetInstance().GetIsPlaying())
		{
			currentPlayingTournament = selectedEvent;
			TournamentDataManager.GetInstance().SetProgress(true, currentWeeklyDate[0], selectedEvent.GetInfo().GetCurrentPlaces(), 
			                                                selectedEvent.GetInfo());
			tournamentManager.SetFullOpponentList();
			tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
			tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
			SetPlayerAvatarScrrenshot();
		}
		
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI(true, _delay, "Tournament Info");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(TournamentStateToStartCallback);
	}

	/// <summary>
	/// Removes itself directly instead of clearing all callbacks. It requests the avatar capture
	/// only when the image still has no sprite.
	/// </summary>
	private void TournamentStateToStartCallback()
	{
		tournamentView.EnableButton();
		uiController.OnCompleteTransition -= TournamentStateToStartCallback;

		if(tournamentView.imgAvatar.GetComponent<Image>().sprite == null)
		{
			playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);
		}
		tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
		MainBtnState();
	}

	/// <summary>
	/// Same pattern as the select transition, but with the competitor panel and its own callback.
	/// </summary>
	private void TournamentStateToCompetitor () 
	{
		DisableUI();
		EnableUI("Competitor");
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI(true, "Tournament Competitor");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(TournamentStateToCompetitorCallback);
	}

	private void TournamentStateToCompetitorCallback()
	{
		TipBoxManager.Instance.ShowTipBox(SceneState.TOURNAMENTCOMPETITORS);
		MainBtnState();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}
	
	/// <summary>
	/// The shop panel is opened by JSShopManager rather than EnableUI, and the tournament panels
	/// are left as they are.
	/// </summary>
	private void TournamentStateToShop()
	{
		uiController.ClearOnCompleteTrasition();
		jsShopManager.ActivateJSPlusPanel();
		uiController.AddOnCompleteTransition(TournamentStateToShopCallback);
	}

	private void TournamentStateToShopCallback()
	{
		MainBtnState();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	private void TournamentStateToRanking()
	{
		DisableUI();
		EnableUI("Ranking");
		uiController.ClearOnCompleteTrasition();
		uiController.ActivateUI(true, "Ranking");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(TournamentStateToRankingCallback);
	}

	private void TournamentStateToRankingCallback()
	{
		MainBtnState();
		uiController.ClearOnCompleteTrasition();
		tournamentView.EnableButton();
	}

	/// <summary>
	/// A saved tournament in progress forces START and reloads its opponent lists. Otherwise the
	/// state is SELECT and only the day of the month is compared with today. For example, if today
	/// is the 14th, selecting the 15th blocks the list with an "available on" notice, while
	/// selecting the 14th unblocks it.
	/// </summary>
	private void CheckTournamentPlaying()
	{
		if(TournamentDataManager.GetInstance().GetIsPlaying())
		{
			tournamentState = TournamentState.START;
			TournamentDataManager.GetInstance().LoadFullList();
			TournamentDataManager.GetInstance().LoadCurrentList();
		}
		else
		{
			tournamentState = TournamentState.SELECT;

			if(selectedDate.Day != DateTimeController.GetCurrentTime().Day)
			{
				ResetEventInfo(true);
				ActivateEventInfo(false);
				tournamentView.noticeTxt.text = LanguageManager.Instance.GetText("available_on") + " " + selectedDate.Date.ToString("dd/MM/yyyy");
			}
			else
			{
				ResetEventInfo(true);
				ActivateEventInfo(true);
			}
		}
	}

	/// <summary>
	/// Every case removes existing listeners before adding new ones, so repeated calls never stack
	/// handlers on the next or back buttons. In START the title comes from enum names with
	/// underscores turned into spaces, so World_Cup becomes "World Cup". COMPETITOR and RANKING
	/// hide the next button.
	/// </summary>
	private void MainBtnState()
	{
		switch(tournamentState)
		{
		case TournamentState.SELECT:
			tournamentView.title.text = LanguageManager.Instance.GetText("select_tournament");
			tournamentView.nextBtn.onClick.RemoveAllListeners();
			tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText("ranking");
			tournamentView.nextBtn.gameObject.SetActive(true);
			tournamentView.nextBtn.onClick.AddListener(NextBtnStateSelecting);
			tournamentView.backBtn.onClick.RemoveAllListeners();
			tournamentView.backBtn.onClick.AddListener(BackBtnStateSelecting);
			break;
		case TournamentState.START:
			tournamentView.title.text = TournamentDataManager.GetInstance().GetCurrentEventInfo().GetCountry().ToString().Replace("_", " ") +
				" " + TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType().ToString().Replace("_", " ");
			tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText("ok");
			tournamentView.nextBtn.gameObject.SetActive(true);
			tournamentView.nextBtn.onClick.RemoveAllListeners();
			tournamentView.nextBtn.onClick.AddListener(NextBtnStateStarting);
			tournamentView.backBtn.onClick.RemoveAllListeners();
			tournamentView.backBtn.onClick.AddListener(BackBtnStateStarting);
			break;
		case TournamentState.COMPETITOR:
			tournamentView.title.text = LanguageManager.Instance.GetText("tournament_competitor");
			tournamentView.nextBtn.onClick.RemoveAllListeners();
			tournamentView.nextText.SetActive(false);
			tournamentView.nextBtn.gameObject.SetActive(false);
			tournamentView.backBtn.onClick.RemoveAllListeners();
			tournamentView.backBtn.onClick.AddListener(BackBtnStateCompetitor);
			break;
		case TournamentState.JSSHOP:
			tournamentView.title.text = LanguageManager.Instance.GetText("js_shop");
			tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText("start");
			tournamentView.nextBtn.gameObject.SetActive(true);
			tournamentView.nextBtn.onClick.RemoveAllListeners();
			tournamentView.nextBtn.onClick.AddListener(NextBtnStateShop);
			tournamentView.backBtn.onClick.RemoveAllListeners();
			tournamentView.backBtn.onClick.AddListener(BackBtnStateShop);
			break;
		case TournamentState.RANKING:
			tournamentView.title.text = LanguageManager.Instance.GetText("tournament_ranking");
			tournamentView.nextBtn.onClick.RemoveAllListeners();
			tournamentView.nextText.SetActive(false);
			tournamentView.nextBtn.gameObject.SetActive(false);
			tournamentView.backBtn.onClick.RemoveAllListeners();
			tournamentView.backBtn.onClick.AddListener(BackBtnStateRanking);
			break;
		}
	}

	private void NextBtnStateSelecting()
	{
		ButtonPressed((int)TournamentButton.TO_RANKING);
	}

	/// <summary>
	/// Slides the list out, hides the top banner, and returns to the menu only after the transition
	/// completes, through BackToMenuCallback.
	/// </summary>
	private void BackBtnStateSelecting()
	{
		uiAudio.OnButtonClicked();
		uiController.ActivateUI(false, "Tournament List");
		uiAudio.OnUITransition();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);
		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
	}

	private void NextBtnStateStarting()
	{
		ButtonPressed((int)TournamentButton.TO_SHOW_COMPETITOR);
	}

	/// <summary>
	/// Same as the selecting back button, but it also hides the tournament logo shown during START.
	/// </summary>
	private void BackBtnStateStarting()
	{
		uiAudio.OnButtonClicked();
		uiController.ActivateUI(false, "Tournament Info");
		uiAudio.OnUITransition();
		tournamentTopLogo.DeactivateTournamentTopLogo();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);
		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
	}
	
	private void StartTournament()
	{
		SceneManager.GetInstance().LoadLevel(3, true);
	}

	/// <summary>
	/// Re-enters START first, then slides the competitor panel out.
	/// </summary>
	private void BackBtnStateCompetitor()
	{
		ButtonPressed((int)TournamentButton.TO_START);
		uiController.ActivateUI(false, "Tournament Competitor");
		uiAudio.OnUITransition();
	}

	/// <summary>
	/// Does nothing unless MinusEnergy returns true. The opponent is the current challenger as an
	/// AI player. The stadium comes from the tournament's country. Scene loading waits for the
	/// currency manager's completeTransitionAction.
	/// </summary>
	private void NextBtnStateShop()
	{
		if(CurrencySystemController.Instance.CurrencySystemManager().MinusEnergy(TournamentDataManager.GetInstance().GetEnergyUsed()))
		{
			SelectedCharacter selected;
			selected.playerType = PlayerType.AI;
			selected.id = TournamentDataManager.GetInstance().GetCurrentChallenger();

			DataManager.Instance.OnSaveSelectedGameMode(GameMode.TOURNAMENT);
			DataManager.Instance.OnSaveSelectedWinningScore(TournamentDataManager.GetInstance().GetWinningScore());
			DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
			DataManager.Instance.StadiumID = DataManager.Instance.GetStadiumbyCountry(TournamentDataManager.GetInstance().GetCountry()).StadiumID;
			DataManager.Instance.OnSaveSelectedCharacter(selected);

			jsShopManager.DeactivateJSPlusPanel();
			tournamentTopLogo.DeactivateTournamentTopLogo();
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);
			CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += NextBtnStateShopCallback;

		}
	}

	/// <summary>
	/// Unsubscribes first so that it runs once. When unlocking is on and CheckIsShowDown passes, it
	/// sets the story state to PREMATCH and fast-loads scene 12; otherwise it loads scene 3.
	/// </summary>
	private void NextBtnStateShopCallback()
	{
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= NextBtnStateShopCallback;
		tournamentTopLogo.DeactivateTournamentTopLogo();

		if(TournamentDataManager.GetInstance().GetIsUnlocking() && TournamentDataManager.GetInstance().CheckIsShowDown())
		{
			TournamentDataManager.GetInstance().SetStoryState(StoryState.PREMATCH);
			SceneManager.GetInstance().LoadLevel_Fast(12, true);
		}
		else
		{
			SceneManager.GetInstance().LoadLevel(3, true);
		}
	}

	/// <summary>
	/// Goes back to START and closes the shop panel.
	/// </summary>
	private void BackBtnStateShop()
	{
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_START);
		jsShopManager.DeactivateJSPlusPanel();
	}

	/// <summary>
	/// Goes back to SELECT, then slides the ranking panel out.
	/// </summary>
	private void BackBtnStateRanking()
	{
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_SELECT);
		uiController.ActivateUI(false, "Ranking");
		uiAudio.OnUITransition();
	}

	/// <summary>
	/// The logo is hidden before the scene change.
	/// </summary>
	private void BackToMenuCallback()
	{
		tournamentTopLogo.DeactivateTournamentTopLogo();
		SceneManager.GetInstance().BackToMenu();
		uiController.ClearOnCompleteTrasition();
	}

	/// <summary>
	/// _selected is a TournamentButton value, and subtracting FIRST_DAY gives the date index, so
	/// SECOND_DAY maps to 1. Picking the already selected date only refreshes the calendar text.
	/// selectedDate is assigned before CheckTournamentPlaying so that the check judges the new
	/// date.
	/// </summary>
	private void OnDaySelected(int _selected)
	{
		Color32 grey = new Color32(30, 30, 30, 255);

		tournamentView.date.text = LanguageManager.Instance.GetText("calendar") + "\n" + currentWeeklyDate[_selected - (int)TournamentButton.FIRST_DAY].ToString("dd/MM/yy");
		if(currentWeeklyDate[_selected - (int)TournamentButton.FIRST_DAY] != selectedDate)
		{
			selectedDate = currentWeeklyDate[_selected - (int)TournamentButton.FIRST_DAY];
			ResetAllDayButtons();
			CheckTournamentPlaying();

			switch((TournamentButton)_selected)
			{
			case TournamentButton.FIRST_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(0);
				OnEventShow(tournamentEventInfos);
				tournamentView.firstDaySelect.SetActive(true);

				break;
			case TournamentButton.SECOND_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(1);
				OnEventShow(tournamentEventInfos);
				tournamentView.secondDaySelect.SetActive(true);
				break;
			case TournamentButton.THIRD_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(2);
				OnEventShow(tournamentEventInfos);
				tournamentView.thirdDaySelect.SetActive(true);
				break;
			case TournamentButton.FORTH_DAY:
				tournamentEventInfos = tournamentManager.GetCurrentTournamentList(3);
				OnEventShow(tournamentEventInfos);
				tournamentView.fourthDaySelect.SetActive(true);
				break;
			}

			// Blocker 2 and the completed banner appear only when the selected date is today and
			// today's world cup is recorded as finished. Any other date hides both.
			if(selectedDate.Date.ToString("dd/MM/yyyy") == DateTimeController.GetCurrentTime().ToString("dd/MM/yyyy"))
			{
				if(TournamentDataManager.GetInstance().CheckWorldCupFinished(selectedDate.Date.ToString("dd/MM/yyyy")))
				{
					tournamentView.worldCupComplete.SetActive(true);
					tournamentView.blocker[2].SetActive(true);
				}
				else
				{
					tournamentView.worldCupComplete.SetActive(false);
					tournamentView.blocker[2].SetActive(false);
				}
			}
			else
			{
				tournamentView.worldCupComplete.SetActive(false);
				tournamentView.blocker[2].SetActive(false);
			}
		}
	}

	private void ResetAllDayButtons()
	{
		tournamentView.firstDaySelect.SetActive(false);
		tournamentView.secondDaySelect.SetActive(false);
		tournamentView.thirdDaySelect.SetActive(false);
		tournamentView.fourthDaySelect.SetActive(false);
	}

	/// <summary>
	/// Ignored while a tournament is playing, or when the selected day of the month is not today.
	/// The event button maps to rows 0 to 2. Buttons stay disabled until the confirm dialog's yes
	/// or no handler runs.
	/// </summary>
	private void OnEventSelected(int _selected)
	{

		if(!TournamentDataManager.GetInstance().GetIsPlaying())
		{
			ResetEventInfo(true);
			if(selectedDate.Day == DateTimeController.GetCurrentTime().Day)
			{
				switch((TournamentButton)_selected)
				{
				case TournamentButton.FIRST_EVENT:
					selectedEvent = tournamentView.eventInfo[0];
					tournamentView.highlightedBar[0].SetActive(true);
					break;
				case TournamentButton.SECOND_EVENT:
					selectedEvent = tournamentView.eventInfo[1];
					tournamentView.highlightedBar[1].SetActive(true);
					break;
				case TournamentButton.THIRD_EVENT:
					selectedEvent = tournamentView.eventInfo[2];
					tournamentView.highlightedBar[2].SetActive(true);
					break;
				}

				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, LanguageManager.Instance.GetText("tournament_ques_1") + 
			                                                      selectedEvent.GetInfo().GetCost() + ".\n" + LanguageManager.Instance.GetText("tournament_ques_2"), 
			                                                      LanguageManager.Instance.GetText("yes"), LanguageManager.Instance.GetText("no"), 
			                                                      TournamentSelected, TournamentDeselected, true);
				tournamentView.DisableButton();
			}
		}
	}

	//set current selected event to start tournament
	public void TournamentSelected()
	{
		// A null selection does nothing. If RemoveJSCoin succeeds, TournamentSelectedCallback is
		// queued on BtnAction; otherwise TournamentDeselected is queued. Each handler is removed
		// before it is added, so at most one copy is registered.
		if (selectedEvent != null)
		{
			if(CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(selectedEvent.GetInfo().GetCost(), LanguageManager.Instance.GetText("good_luck"), true, true))
			{
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentDeselected;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentSelectedCallback;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentSelectedCallback;
			}
			else
			{
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentDeselected;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentDeselected;
			}
		}
	}

	/// <summary>
	/// TO_START runs first, because it writes the progress and opponent list. Only then is
	/// everything saved, and BtnAction is cleared after use.
	/// </summary>
	public void TournamentSelectedCallback()
	{
		ButtonPressed((int)TournamentButton.TO_START);
		uiController.ActivateUI(false, "Tournament List");
		uiAudio.OnUITransition();
		TournamentDataManager.GetInstance().SaveTournamentData();
		TournamentDataManager.GetInstance().SaveTournamentCount();
		TournamentDataManager.GetInstance().SaveEventInfo();
		TournamentDataManager.GetInstance().SaveFullList();
		TournamentDataManager.GetInstance().SaveCurrentList();
		tournamentView.EnableButton();
		CurrencySystemController.Instance.CurrencySystemManager().ClearBtnAction();
		LogEvent();
	}
	
	/// <summary>
	/// Closes the dialog, drops the selection and highlights, and re-enables the buttons that
	/// OnEventSelected disabled.
	/// </summary>
	public void TournamentDeselected()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		ResetEventInfo(true);
		tournamentView.EnableButton();
	}

	/// <summary>
	/// Inverted flag: passing false shows the blocker and notice, and passing true hides them.
	/// </summary>
	private void ActivateEventInfo(bool _activate)
	{
		tournamentView.mainBlocker.SetActive(!_activate);
		tournamentView.notice.SetActive(!_activate);
	}

	/// <summary>
	/// When _isAll is false, the current event info id is used as an index into eventInfo, so it
	/// must be 0, 1 or 2. In both cases all three highlight bars are hidden.
	/// </summary>
	private void ResetEventInfo(bool _isAll)
	{
		if(_isAll)
		{
			selectedEvent = null;
		}
		else
		{
			selectedEvent = tournamentView.eventInfo[TournamentDataManager.GetInstance().GetCurrentEventInfo().GetId()];
		}
		tournamentView.highlightedBar[0].SetActive(false);
		tournamentView.highlightedBar[1].SetActive(false);
		tournamentView.highlightedBar[2].SetActive(false);
	}

	/// <summary>
	/// Refreshes the competitor and match info with a null sprite, for use before an avatar capture
	/// exists.
	/// </summary>
	private void SetPlayerAvatarScrrenshot()
	{
		tournamentManager.SetCompetitorList(tournamentView.competitorList, null);
		tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, null);
	}

	/// <summary>
	/// OnCaptureComplete handler: it reveals the avatar image and passes the captured sprite to the
	/// competitor and match displays.
	/// </summary>
	private void SetPlayerAvatarScrrenshot(PlayerType _type, Sprite _sprite)
	{
		tournamentView.imgAvatar.SetActive(true);
		tournamentManager.SetCompetitorList(tournamentView.competitorList, _sprite);
		tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, _sprite);
	}

	/// <summary>
	/// Logs a session event labelled with the current event type. Types other than the four listed
	/// here log nothing.
	/// </summary>
	public void LogEvent()
	{
		Dictionary<string,string> data = new Dictionary<string,string>();

		if(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Grand_Prix)
		{
			data.Add("Tournament","Grand Prix");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(),data, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Master_Series)
		{
			data.Add("Tournament","Master Series");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(),data, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.Open)
		{
			data.Add("Tournament","Open");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(),data, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType() == TournamentType.World_Cup)
		{
			data.Add("Tournament","World Cup");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(),data, false);
		}
	}

	/// <summary>
	/// Only the ranking and list panels are hidden; the information and competitor panels keep
	/// their state.
	/// </summary>
	public void DisableUI()
	{
		rankingUI.SetActive(false);
		tournamentListUI.SetActive(false);
	}

	/// <summary>
	/// These names are local panel keys, separate from the uiController transition names such as
	/// "Tournament List". An unknown name does nothing.
	/// </summary>
	public void EnableUI(string _name)
	{
		switch(_name)
		{
		case "Information":
			informationUI.SetActive(true);
			break;
		case "Ranking":
			rankingUI.SetActive(true);
			break;
		case "Competitor":
			competitorUI.SetActive(true);
			break;
		case "TournamentList":
			tournamentListUI.SetActive(true);
			break;
		}
	}
}
