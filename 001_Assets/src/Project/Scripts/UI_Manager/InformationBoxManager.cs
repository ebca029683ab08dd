/*
 * Runs a board that steps through title, player, score and result panels before and after matches.
 * DisplayBoard picks a sequence of InfoState steps. The view reports finished slides and scrolls
 * back through OnCompleteSlide and OnCompleteScroll, which work with the coroutines
 * StartCinematic, YieldCompleteScroll and ScrollingContent to move currentState through that
 * sequence. A tap, a frame-count timeout or the info button moves the board to the next step. When
 * the steps run out, the board slides out, hides itself and fires OnStartGame, OnStartRound or
 * OnGameOver, depending on the last state shown.
 */
using UnityEngine;
using System.Collections;

public class InformationBoxManager : MonoBehaviour 
{
	/// <summary>
	/// The numeric values matter: RefreshContent passes the state cast to int to the view's
	/// ActiveContent, so reordering members changes which content panel appears.
	/// </summary>
	public enum InfoState
	{
		CINEMATIC = 0,
		PREGAME,
		POSTGAME,
		POSTPREGAME,
		STAT,
		REWARD,
		UNLOCK
	}
	
	private InfoState informationState;
	private InformationBoxView infoView;
	private bool isShowing = false;
	/// <summary>
	/// Update sets this on any release of the primary mouse button or touch, and only the coroutine
	/// that consumes it clears it, so an earlier tap can end the next wait on its first frame.
	/// </summary>
	private bool isTapped = false;
	/// <summary>
	/// OnButtonClicked sets this so that the next advancing pass of OnCompleteScroll schedules its
	/// own follow-up through YieldCompleteScroll.
	/// </summary>
	private bool isButtonClicked = false;

	/// <summary>
	/// Holds the slash-joined short names of each doubles team, built in UpdatePreGameDetail and
	/// reused by UpdatePostGameDetail after the first game.
	/// </summary>
	private string p1Text = string.Empty;
	private string p2Text = string.Empty;

	public System.Action OnStartGame;
	public System.Action OnStartRound;
	public System.Action OnGameOver;

	// Board state management
	private InfoState[] preGameState = new InfoState[] {InfoState.CINEMATIC, InfoState.PREGAME};
	/// <summary>
	/// DisplayBoard selects preGameState for value 1, postGameState for 2 and endGameState for 3.
	/// </summary>
	private InfoState[] postGameState = new InfoState[] {InfoState.POSTGAME, InfoState.POSTPREGAME};
	private InfoState[] endGameState = new InfoState[] {InfoState.POSTGAME, InfoState.STAT};

	// Variable management
	private int currentState = 0;
	private int maxStateCount = 0;
	/// <summary>
	/// OnCompleteScroll compares this with currentState; a difference means ScrollingContent has
	/// advanced and the new state has not been applied yet.
	/// </summary>
	private int previousState = -1;
	/// <summary>
	/// True while a state's content is being scrolled in and shown; the advancing branch clears it
	/// so the next scroll completion refreshes the new state.
	/// </summary>
	private bool isInTransition = false;
	/// <summary>
	/// Cleared once currentState passes the end of selectedStateArray; after that, a scroll
	/// completion slides the board out and the following slide completion finishes the sequence.
	/// </summary>
	private bool isContentAvailable = true;

	private InfoState[] selectedStateArray = new InfoState[]{};

	/// <summary>
	/// Subscribes to the view's completion events, so an InformationBoxView must sit on the same
	/// GameObject before anything else here runs.
	/// </summary>
	void Awake ()
	{
		// Get View
		infoView = GetComponent<InformationBoxView>();
		
		// Set Event Listener
		infoView.OnCompleteTransition += OnCompleteSlide;
		infoView.OnCompleteScroll += OnCompleteScroll;
	}
	
	void Start ()
	{
		// Make sure the game title is set through out the game.
		UpdateGameTitle();
	}

	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			isTapped = true;
		}
	}

	#region Update UI Elements

	public void UpdateGameTitle()
	{
		// A tournament title is the localized country followed by the localized tournament type;
		// modes without a case leave the title unchanged.
		switch(DataManager.Instance.GetCurrentGameMode())
		{
		case GameMode.TOURNAMENT:

			TournamentType tournamentType = TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType();
			string tournamentCountry = TournamentDataManager.GetInstance().GetCurrentEventInfo().GetCountry().ToString();
			infoView.UpdateGameTitle(LanguageManager.Instance.GetText(tournamentCountry) + " " + GetTournamentName(tournamentType));
		break;

		case GameMode.EXHIBITION:
			infoView.UpdateGameTitle(LanguageManager.Instance.GetText("exhibition") + " " + LanguageManager.Instance.GetText("match"));
		break;

		case GameMode.LAN:
		case GameMode.ONLINE:
			infoView.UpdateGameTitle(LanguageManager.Instance.GetText("multiplayer") + " " + LanguageManager.Instance.GetText("match"));
		break;
		}
	}

	string GetTournamentName(TournamentType _type)
	{
		string text = string.Empty;
		// A type with no case returns an empty string, so the title shows only the country.
		switch(_type)
		{
		case TournamentType.Open:
			text = LanguageManager.Instance.GetText("tournament_open");
		break;
		case TournamentType.Grand_Prix:
			text = LanguageManager.Instance.GetText("tournament_grandprix");
		break;
		case TournamentType.Master_Series:
			text = LanguageManager.Instance.GetText("tournament_master");
		break;
		case TournamentType.World_Cup:
			text = LanguageManager.Instance.GetText("tournament_worldcup");
		break;
		case TournamentType.Youth_Series:
			text = LanguageManager.Instance.GetText("tournament_youth");
		break;
		}
		return text;
	}

	// Update Name according to game type
	public void UpdatePreGameDetail()
	{
		// Round Detal
		infoView.UpdateGameDetail(DataManager.Instance.GetGameData().CurrentGameCount);
		
		// The post-pregame step reuses the names already shown and refreshes only the round
		// detail.
		if(informationState == InfoState.POSTPREGAME)
			return;

		CharacterData data = ScriptableObject.CreateInstance<CharacterData>();

		if(DataManager.Instance.GetCurrentGameType() == GameType.SINGLE)
		{
			data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
			infoView.UpdatePlayerName(PlayerType.PLAYER, data.FullName, data.squareAvatar);
			data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
			infoView.UpdatePlayerName(PlayerType.PLAYER2, data.FullName, data.squareAvatar);
		}
		else if(DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE)
		{
			data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
			string firstLetter = LanguageManager.Instance.GetText(data.FullName + "_Short");
			data = DataManager.Instance.GetCharacterData(PlayerType.COPLAYER);
			string secondtLetter = LanguageManager.Instance.GetText(data.FullName + "_Short");
			p1Text = firstLetter + "/" + secondtLetter;
			// The avatar comes from data, which now points to the second team member (COPLAYER
			// here and COAI below), so each team shows its doubleSquareAvatar.
			infoView.UpdatePlayerName(PlayerType.PLAYER, p1Text, data.doubleSquareAvatar);

			data = DataManager.Instance.GetCharacterData(PlayerType.AI);
			firstLetter = LanguageManager.Instance.GetText(data.FullName + "_Short");
			data = DataManager.Instance.GetCharacterData(PlayerType.COAI);
			secondtLetter = LanguageManager.Instance.GetText(data.FullName + "_Short");
			p2Text = firstLetter + "/" + secondtLetter;
			infoView.UpdatePlayerName(PlayerType.PLAYER2, p2Text, data.doubleSquareAvatar);
		}
	}

	public void UpdatePostGameDetail()
	{
		// Get Score
		int currentGameCount = DataManager.Instance.GetGameData().CurrentGameCount - 1;

		// Get Char Name
		if(currentGameCount == 0)
		{
			if(DataManager.Instance.GetCurrentGameType() == GameType.SINGLE)
			{
				infoView.UpdatePlayerName(DataManager.Instance.GetCharacterData(PlayerType.PLAYER).FullName, DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).FullName);
			}
			else if(DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE)
			{
				infoView.UpdatePlayerName(p1Text, p2Text);
			}
		}

		// A count of 0 would give index -1, so it is clamped to the first score entry.
		if(currentGameCount <= 0)
		{
			currentGameCount = 0;
		}
		
		infoView.UpdatePlayerScore(1, DataManager.Instance.GetGameData().player.Score[currentGameCount], currentGameCount + 1);
		infoView.UpdatePlayerScore(2, DataManager.Instance.GetGameData().opponent.Score[currentGameCount], currentGameCount + 1);
		infoView.UpdatePostGameBoard(DataManager.Instance.GetGameData().player.Score[currentGameCount]
		                             , DataManager.Instance.GetGameData().opponent.Score[currentGameCount]);
	}

	public void UpdateResultDetail()
	{
		infoView.UpdateResult(DataManager.Instance.GetGameData());
	}

	public void UpdateEarnedDetail(int _jscoin = 0, int _jsgold = 0)
	{
	}

	#endregion

	#region Element Display

	public void UpdateFlag(Sprite _p1, Sprite _p2)
	{
		infoView.UpdateFlag(_p1, _p2);
	}

	public void UpdateGameLogo(Sprite _sprite)
	{
		infoView.UpdateGameLogo(_sprite);
	}

	public void SetStarterForCoin(int _starter)
	{
		infoView.SetCoinStarter(_starter);
	}
	
	#endregion

	// Caller 
	public void DisplayBoard(int _value = 0)
	{
		// Display Background
		gameObject.SetActive(true);

		// Set Current Board State Group
		if(_value == 0)
		{
			// Value 0 only shows the background. Values above 3 leave stateArray empty, and the
			// length check below rejects them.
			Debug.Log("Information Manager : Select a proper pattern to execute ...");
			return;
		}
		
		InfoState[] stateArray = new InfoState[]{};
		if(_value == 1)
		{
			stateArray = preGameState;
		}
		else if(_value == 2)
		{
			stateArray = postGameState;
		}
		else if (_value == 3)
		{
			stateArray = endGameState;
		}
		
		// Always set the board depending on the last state
		previousState = 0;
		// For a cinematic start, StartCinematic then sets previousState to 1 and currentState to
		// 1, so the state after the cinematic counts as already applied.
		currentState = 0;
		maxStateCount = stateArray.Length;
		isInTransition = false;
		
		if(currentState >= maxStateCount)
		{
			Debug.Log("Infomation Manager : State not available to execute ...");
			return;
		}
		
		// Cache the current state into array
		selectedStateArray = stateArray;

		isContentAvailable = true;
		informationState = selectedStateArray[currentState];

		// The slide-in for a cinematic waits until StartCinematic sees a tap or its timeout.
		if(informationState == InfoState.CINEMATIC)
		{
			StartCoroutine("StartCinematic");
		}
		else
		{
			infoView.ActiveBoardTransition(true);
		}
	}

	// Information state starter & transitioner.
	public IEnumerator StartCinematic()
	{
		previousState = 1;
		currentState++;

		informationState = selectedStateArray[currentState];

		// Counter
		int currentCounter = 0;
		int maxCounter = 100;

		do
		{
			yield return null;

			// The timeout counts 100 frames, not seconds, so its length depends on the frame rate.
			if(isTapped || currentCounter >= maxCounter)
			{
				isTapped = false;
				infoView.ActiveBoardTransition(true);
				yield break;
			}

			currentCounter++;
		}
		while(isTapped == false);
	}

	/// <summary>
	/// With content left, this fills the current panel, enters the transition and scrolls.
	/// YieldCompleteScroll calls OnCompleteScroll one second later. Once content has run out, the
	/// slide-out's completion ends the sequence here.
	/// </summary>
	public void OnCompleteSlide()
	{
		if(isContentAvailable == false)
		{
			OnAllContentDisplayFinish();
			return;
		}

		// Update element content value before display it.
		RefreshContent();

		// Transition is active. Preventing tap skip.
		isInTransition = true;
		infoView.ActiveBoardScroll();
		StartCoroutine("YieldCompleteScroll");
	}

	public IEnumerator YieldCompleteScroll()
	{
		yield return new WaitForSeconds(1.0f);
		OnCompleteScroll();
	}

	/// <summary>
	/// The flags pick the branch. Pregame trace: after the cinematic, both counters are 1, so the
	/// last branch starts ScrollingContent, which raises currentState to 2. The button click then
	/// reaches the advancing branch, finds 2 &gt;= length 2, clears isContentAvailable and, through
	/// YieldCompleteScroll, reaches the first branch, which slides the board out.
	/// </summary>
	public void OnCompleteScroll()
	{
		// If there's no content to display, trigger your next step.
		if(isContentAvailable == false)
		{
			infoView.ActiveBoardTransition(false);
		}
		else if(isInTransition == false) // If board content is displayed
		{
			// At the start of the transition.
			// Update element content value and display it.
			isInTransition = true;
			RefreshContent();
			infoView.ActiveBoardScroll();
			StartCoroutine("YieldCompleteScroll");
		}
		else if(previousState != currentState && isInTransition)
		{
			// When board content is scrolling in transition state.
			// Update the state only once.

			// Check whether we reach the last state.
			if(currentState >= selectedStateArray.Length)
			{
				// Marks the end of the sequence; the current informationState is kept so
				// OnAllContentDisplayFinish can pick the callback.
				isContentAvailable = false;
			}
			else
			{
				previousState = currentState;
				informationState = selectedStateArray[currentState];
			}

			// Active Scroll Transition
			isInTransition = false;
			// With isInTransition cleared, the next scroll completion takes the refresh branch and
			// shows the new state.
			infoView.ActiveBoardScroll();

			// Check if button is clicked
			if(isButtonClicked)
			{
				isButtonClicked = false;
				StartCoroutine("YieldCompleteScroll");
			}
		}
		else if(isInTransition) // Event that occurred that other component activate on complete scroll
		{
			// Handling other event on Complete Scroll event
			switch(informationState)
			{
			case InfoState.PREGAME:
				// Active Coin Animation
				infoView.ActiveCoinAnimation();
			break;
			case InfoState.POSTGAME:
			break;
			case InfoState.POSTPREGAME:
			break;
			case InfoState.STAT:
			break;
			case InfoState.REWARD:
			break;
			case InfoState.UNLOCK:
			break;
			}

			// Continue with Coroutine state.
			StartCoroutine("ScrollingContent");
		}
	}

	/// <summary>
	/// Waits for a time that depends on the state, then advances currentState if the board is in
	/// transition. States that set buttonSkip show the info button on the next frame and leave the
	/// advance to OnButtonClicked. Other states advance on a tap or after 300 frames.
	/// </summary>
	public IEnumerator ScrollingContent()
	{
		bool buttonSkip = false;
		switch(informationState)
		{
		case InfoState.PREGAME:
			buttonSkip = true;
			yield return new WaitForSeconds(3.0f);
		break;
		case InfoState.POSTGAME:
			yield return new WaitForSeconds(0.5f);
		break;
		case InfoState.POSTPREGAME:
			buttonSkip = true;
			yield return new WaitForSeconds(0.5f);
		break;
		case InfoState.STAT:
			buttonSkip = true;
			yield return new WaitForSeconds(2.0f);
		break;
		case InfoState.REWARD:
		break;
		case InfoState.UNLOCK:
		break;
		}

		// If while on action, in transition, and current state is still not finish.
		// Continue transition
		if(isInTransition == true)
		{
			currentState++;
		}

		// Counter
		int currentCounter = 0;
		int maxCounter = 300;
		do
		{
			yield return null;

			if(buttonSkip)
			{
				infoView.ShowInfoButton(true);
				yield break;
			}

			// If currentState already equals the array length, a tap is left set and the while
			// check exits without calling OnCompleteScroll.
			if(isTapped || currentCounter >= maxCounter)
			{
				if(isInTransition == true && currentState != selectedStateArray.Length)
				{
					isTapped = false;
					OnCompleteScroll();
					yield break;
				}
			}

			currentCounter++;
		}
		while(isTapped == false);
	}

	/// <summary>
	/// Hides the button and flags the click so the advancing branch schedules the next pass by
	/// itself.
	/// </summary>
	public void OnButtonClicked()
	{
		infoView.ShowInfoButton(false);

		isButtonClicked = true;
		OnCompleteScroll();
	}

	/// <summary>
	/// POSTPREGAME also goes through UpdatePreGameDetail, which returns after the round detail for
	/// that state.
	/// </summary>
	public void RefreshContent()
	{
		// Display Specific Element
		infoView.ActiveContent((int)informationState);
		
		// Update Each Section Display
		switch(informationState)
		{
		case InfoState.PREGAME:
			UpdatePreGameDetail();
		break;
		case InfoState.POSTGAME:
			UpdatePostGameDetail();
		break;
		case InfoState.POSTPREGAME:
			UpdatePreGameDetail();
		break;
		case InfoState.STAT:
			UpdateResultDetail();
		break;
		case InfoState.REWARD:
			UpdateEarnedDetail();
		break;
		case InfoState.UNLOCK:
		break;
		}
	}

	public void OnAllContentDisplayFinish()
	{
		// Disable Back Ground
		gameObject.SetActive(false);

		// The state still set when content ran out decides the callback. For the endGameState
		// sequence that state is STAT, so OnGameOver fires.
		switch(informationState)
		{
		case InfoState.CINEMATIC:
		break;
		case InfoState.PREGAME:
			if(OnStartGame != null)
				OnStartGame();
		break;
		case InfoState.POSTPREGAME:
			if(OnStartRound!= null)
				OnStartRound();
		break;
		case InfoState.STAT:
			if(OnGameOver != null)
				OnGameOver();
		break;
		case InfoState.REWARD:
			if(OnGameOver != null)
				OnGameOver();
		break;
		case InfoState.UNLOCK:
		break;
		}
	}
}
