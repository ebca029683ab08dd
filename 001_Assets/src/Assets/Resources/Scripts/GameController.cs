/*
 * Runs one match from load to exit. Awake reads the game type and mode from DataManager and wires
 * the information board; Start then either drops straight into tutorial play or loads the match
 * behind a looping cinematic. LoadGame picks a gameplay component on this object, subscribes it to
 * this class's events, and broadcasts the stadium and characters through them. During play the
 * gameplay component reports points through UpdateScore and RoundEnd. CheckifGameEnd decides when
 * a game is won and whether the match is over, and WaitToStartNewRound then calls GameOver or
 * shows the board for the next game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	private GameDataController gameData;
	private StadiumDataController stadiumData;
	private PlayerCharacterDataController playerData;

	private CinematicManager cinematics;
	private LinemanController lineman;
	/// <summary>
	/// Side that won the last point or game; it serves the next point, and it picks the winner name
	/// and the exit route once the match ends.
	/// </summary>
	private PlayerType winner;
	private GameObject stadiumObject;
	private string gameOverText = "Default";

	/// <summary>
	/// OnGameEnd is raised by CheckifGameEnd when one game is won; OnGameOver is raised by GameOver
	/// when the whole match is decided.
	/// </summary>
	public System.Action<PlayerType> OnGameEnd;
	public System.Action<PlayerType> OnGameOver;

	private CharacterData playerDataHolder;
	private CharacterData characterDataHolder;
	private CharacterData player2DataHolder;
	private List<GameObject> characterModel;

	/// <summary>
	/// When true, StartNewRound passes randomStarter and a score of 0; RoundEnd clears it and
	/// CheckifGameEnd sets it again after each finished game.
	/// </summary>
	private bool isNewRound;
	private bool isFirstGame;
	private bool isGameRunning;
	/// <summary>
	/// Set by UpdateScore when the scorer sits one point below WinningScore; cleared when the
	/// winning score is extended.
	/// </summary>
	private bool isGamePoint;
	/// <summary>
	/// True from GameEnd until the next StartNewRound; RoundEnd starts no new round while it or
	/// isGameover is set.
	/// </summary>
	private bool isGameEnd;
	private bool isGameover;
	/// <summary>
	/// True while the intro cinematic runs; StartGame uses it to choose full match initialisation
	/// over a plain round start, and clears it.
	/// </summary>
	private bool isCinematicsPlaying;
	private bool isMultiplayer;

	private ResourceLoader assetLoader;
	private StopwatchUtil timeRecorder;

	private GameplayController gameplay;
	/// <summary>
	/// Second gameplay component that plays the match preview behind the intro cinematic; it exists
	/// only in non-tutorial, non-multiplayer games and is destroyed when the board's start fires.
	/// </summary>
	private GameplayController cinematicsGameplay;
	private InGameView inGameView;

	private GameType currentGametype;
	private GameMode currentGameMode;
	/// <summary>
	/// Side that serves the first point of each game; drawn by GetRandomStarter, or set from
	/// outside through SetRandomStarter.
	/// </summary>
	private PlayerType randomStarter;
	private int stadiumId;
	private int player1Id;
	private int coPlayerId;
	private int player2Id;
	private int aIId;
	private int coAIId;
	public System.Action OnSyncStadium;
	public System.Action OnSyncPlayer;
	public System.Action OnSyncStarter;
	public System.Action<string> OnSyncCharacterData;

	/// <summary>
	/// Arguments are the serving side, whether a new game begins, and the serving side's current
	/// score.
	/// </summary>
	public System.Action<PlayerType, bool, int> OnStartGame;
	public System.Action<GameObject> OnInitStadium;
	public System.Action<GameObject, CharacterData, PlayerType> OnInitPlayer;
	public System.Action<GameType, GameMode> OnInitGameplay;
	public System.Action OnAllCharacterLoadComplete;
	public System.Action OnTapToStart;
	public System.Action OnQuitGame;

	//current player information
	private CharacterData Character1Data;
	private CharacterData Character2Data;
	/// <summary>
	/// Per-point counters: side 1 collects PLAYER and COPLAYER events, side 2 collects PLAYER2, AI
	/// and COAI; UpdateGameResult folds them into gameData at each point.
	/// </summary>
	private PlayerStat player1Stat;
	private PlayerStat player2Stat;

	private UIController uiController;
	private InGameAudio audioHandler;
	private AudienceController audienceHandler;
	private GameObject cinematicsController;
	private InformationBoxManager infoManager;

	/// <summary>
	/// Sprite caches filled on first use by InitCharacterFlag and InitStadiumData.
	/// </summary>
	private Sprite[] flagList;
	private Sprite[] tourneyLogoList;

	void Awake () {
		assetLoader = new ResourceLoader ();
		characterModel = new List<GameObject>();
		playerData = new PlayerCharacterDataController ();
		playerData.LoadAllCharacterData ();
		cinematics = GameObject.Find ("CinematicsController").GetComponent<CinematicManager>();
		lineman = GameObject.Find ("LinemanController").GetComponent<LinemanController> ();
		DataManager.Instance.IsJoinedGame = true;
		// Must run before every check below, because currentGametype and isMultiplayer are set
		// here; the file id argument is not read.
		InitGameData (1);
		// Tutorial has no information board, so infoManager is never assigned in that mode.
		if (currentGametype != GameType.TUTORIAL) {
			infoManager = GameObject.Find ("InformationBoard").GetComponent<InformationBoxManager> ();
			// The board's start button ends the preview in single-player by unhooking and
			// destroying cinematicsGameplay before StartGame; in multiplayer it only raises
			// OnTapToStart while the cinematic plays.
			infoManager.OnStartGame += ()=>{ 
				if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
					cinematicsGameplay.RemoveEventListener(); 
					cinematicsGameplay.RemovePlayerData();
					Destroy((MonoBehaviour)cinematicsGameplay );
					StartGame ();
				}
				if (isMultiplayer && isCinematicsPlaying) {
					if (OnTapToStart != null) {
						OnTapToStart ();
					}
				}
			};
			// Later games are started from the board that WaitToStartNewRound shows: single-player
			// starts directly, multiplayer forwards the tap through OnTapToStart.
			if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
				infoManager.OnStartRound += StartGame;
			}
			if (isMultiplayer) {
				infoManager.OnStartRound += ()=>{ 
					if(OnTapToStart != null){ OnTapToStart(); } 
				};
			}
			// In a tournament, closing the game-over board returns through BackToTournament so the
			// match result is recorded; other modes go through BackToMainMenu.
			if (currentGameMode == GameMode.TOURNAMENT) {
				infoManager.OnGameOver += BackToTournament;
			}else{
				infoManager.OnGameOver+=BackToMainMenu;
			}
		}
		DataManager.Instance.IsShowAds = true;
	}
	void Start(){
		// Tutorial skips the board and the cinematic loop, but still sets isCinematicsPlaying so
		// that its immediate StartGame takes the full initialisation branch.
		if (currentGametype == GameType.TUTORIAL) {
			LoadGame();
			CameraManager.instance.EnableGameCamera(false);
			isCinematicsPlaying = true;
			StartGame ();
			
		} else {
			LoadCinematic();
		}
		
	}

	void Update () {
		RunDebugMode ();
		// StartGame clears isCinematicsPlaying on its first run, so this click path needs that
		// flag to be set again to fire.
		if (Input.GetMouseButtonUp (0) && !isMultiplayer && isCinematicsPlaying && currentGametype == GameType.TUTORIAL) {
			StartGame ();
		}
	}
	public void LoadDataFromDataManager(){
		if (DataManager.Instance == null) {
			Debug.Log ("GameController : Instance of DataManager not initiated");
			return;
		}
		stadiumId = DataManager.Instance.StadiumID;
		// In multiplayer the starter is not drawn here; it stays as last set through
		// SetRandomStarter.
		if (!isMultiplayer) {
			randomStarter = GetRandomStarter();
		}
	}
	public void LoadPresetData(){
		// Random.Range with integers excludes the upper bound, so the stadium id lies between 1
		// and 16.
		stadiumId = Random.Range(1,17);
		player1Id = 5;
		coPlayerId = 7;
		player2Id = 5;
		aIId = 11;
		coAIId = 19;
		randomStarter = GetRandomStarter ();

	}
	public void LoadCinematic(){
		// LoadGame must come first, since it assigns audienceHandler inside InitInGameAudio.
		LoadGame();
		audienceHandler.AudienceIdleTalkLow(true);
		CameraManager.instance.EnableGameCamera(false);
		cinematics.PlayAllSceneLoop ();
		isCinematicsPlaying = true;
	}
	public void LoadGame(){
		// Order matters: InitGameMode picks gameplay, which the UI and audio setup and
		// AddEventListener need, and InitTimeRecorder must precede AddEventListener, which
		// subscribes the stopwatch. Listeners must also be attached before the stadium and
		// character loads broadcast through the events.
		InitGameMode ();
		InitInGameUIElement ();
		InitInGameAudio ();
		InitTimeRecorder ();
		AddEventListener ();
		LoadDataFromDataManager();
		LoadCharacterDataFromDataManager ();
		InitStadiumData ();
		InitGameplayController ();
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			// Starts the preview match with the player serving a fresh game at score 0.
			cinematicsGameplay.StartGame (PlayerType.PLAYER,true,0);
			cinematicsGameplay.OnStartGame();
		}
		if (currentGametype != GameType.TUTORIAL) {
			// Coin face 1 means the player serves first; 2 covers every other starter.
			if (randomStarter == PlayerType.PLAYER) {
				infoManager.SetStarterForCoin (1);
			} else {
				infoManager.SetStarterForCoin (2);
			}
			infoManager.DisplayBoard (1);
		}

	}
	public void StartGame(){
		// The first call per match prepares everything once: game flags, analytics session,
		// stopwatch and fresh stat counters. Later calls, from the board or RestartGame, only
		// switch cameras and start the next round.
		if (isCinematicsPlaying) {
			CameraManager.instance.EnableGameCamera(true);
			InitGameProperties ();
			cinematics.RemoveScene();
			isCinematicsPlaying = false;
			AnalyticController.StartSession ();
			timeRecorder.StartNewTimeRecoder();
			ResetLocalResultData();
			audienceHandler.AudienceAudioFadeOut (0.9f,ChannelType.ENVIRONMENT_BG);
			StartNewRound ();
		} else {
			CameraManager.instance.EnableGameCamera(true);
			audienceHandler.AudienceAudioFadeOut (0.9f,ChannelType.ENVIRONMENT_BG);
			cinematics.RemoveScene();
			StartNewRound();
		}
		
	}
	public void InitGameMode(){
		// Multiplayer uses MultiGameplayController and returns before the serve indicator and
		// SetThisPlayerType.
		if (isMultiplayer) {
			gameplay = transform.GetComponent (typeof(MultiGameplayController)) as GameplayController;
			gameplay.InitializePreData ();
			cinematicsController = (GameObject)Resources.Load ("Prefabs/Cinematics/CinematicsController");
			return;
		}
		// Each type maps to a GameplayController subclass expected as a component on this same
		// GameObject; GetComponent returns null if it is absent.
		switch (currentGametype) {
		case GameType.SINGLE:
			gameplay = transform.GetComponent (typeof(SingleGameplayController)) as GameplayController;
			break;
		case GameType.DOUBLE :
			gameplay = transform.GetComponent (typeof(DoubleGameplayController2)) as GameplayController;
			break;
		case GameType.TUTORIAL:
			gameplay = transform.GetComponent(typeof(TutorialGameplayController)) as GameplayController;break;

		}
		cinematicsController = (GameObject)Resources.Load ("Prefabs/Cinematics/CinematicsController");
		GameObject go1 = Resources.Load<GameObject> ("Prefabs/Gameplay/ServeIndicator");
		// The serve indicator is spawned at (999, 999, 999), and no reference to it is kept here.
		GameObject gameObject = (GameObject)Instantiate(go1, new Vector3(999, 999,999), Quaternion.identity);
		gameplay.SetThisPlayerType(PlayerType.PLAYER);
		gameplay.InitializePreData ();
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			cinematicsGameplay = transform.GetComponent(typeof(CinematicsGameplayController)) as GameplayController;
			cinematicsGameplay.InitializePreData();
		}

	}
	public void InitGameData(int _fileID){
		gameData = DataManager.Instance.GetGameDataController();
		currentGametype=gameData.DataHolder.MGameType;
		currentGameMode=gameData.DataHolder.MGameMode;
		// LAN and ONLINE count as multiplayer; every other mode is local.
		isMultiplayer = (currentGameMode == GameMode.LAN || currentGameMode == GameMode.ONLINE)? true:false;

	}
	public void InitStadiumData(){
		stadiumData = new StadiumDataController ();
		stadiumData.LoadStadiumData (stadiumId);
		stadiumObject = assetLoader.LoadStadium(stadiumData.StadiumFileName);

		// Replaces the global lightmaps for the loaded stadium; ResetLightSetting clears them
		// again.
		InitLightmapSetting(stadiumData.LightMapName,"probes_character");
		if (tourneyLogoList == null) {
			tourneyLogoList = assetLoader.LoadAllTourneyLogoSprite();
		}
		// Chooses the logo whose sprite name equals the country enum in lower case, using the
		// tournament's country in tournament mode. If no sprite matches, the logos stay as they
		// were.
		for (int i = 0; i < tourneyLogoList.Length; i++) {
			string countryString = stadiumData.GetStadiumClass().StadiumCountry.ToString().ToLower();
			if(currentGameMode == GameMode.TOURNAMENT )
			{
				countryString  = TournamentDataManager.GetInstance().GetCountry().ToString().ToLower();
			}
			if (tourneyLogoList[i].name ==countryString ) {
				inGameView.UpdateTourneyLogo(tourneyLogoList[i]);
				if (currentGametype != GameType.TUTORIAL) {
					infoManager.UpdateGameLogo (tourneyLogoList [i]);
				}
				break;
			}
		}
		// Gameplay receives the stadium before the lineman is initialised and handed over.
		if (OnInitStadium != null) {
			OnInitStadium (stadiumObject);
		}
		lineman.InitLinemanAnimator ();
		gameplay.InitLineman (lineman);
	}
	public void InitLightmapSetting(string _lightmapFileName, string _lightProbesFileName){
		LightmapSettings.lightmaps = assetLoader.LoadLightmap (_lightmapFileName,1);
		LightmapSettings.lightProbes = assetLoader.LoadLightProbes (_lightProbesFileName);
	}
	public void LoadCharacterDataFromDataManager(){
		
		if (DataManager.Instance == null) {
			Debug.Log("GameController : Not able to load character data from DataManager...");
			return;
		}
		switch (currentGametype) {
		case GameType.TUTORIAL:
			// Tutorial takes the local player from GetThisCharacterData rather than the PLAYER
			// slot, and skips the board's flags.
			CharacterData player1Data = DataManager.Instance.GetThisCharacterData();
			CharacterData player2Data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
			
			// The model is loaded inside each OnInitPlayer argument, so each load happens only
			// while a listener is attached.
			inGameView.UpdateFlag(InitCharacterFlag(player1Data.Country),InitCharacterFlag(player2Data.Country));
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player1Data),player1Data,PlayerType.PLAYER);	
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player2Data),player2Data,PlayerType.PLAYER2);	
			}
			// Unused player slots pass Country.NONE to the effect prewarm.
			FXManager.instance.GetAllCharacterCountryForPrewarm(player1Data.Country,player2Data.Country,Country.NONE,Country.NONE);
			break;
		case GameType.SINGLE:
			player1Data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
			player2Data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
			inGameView.UpdateFlag(InitCharacterFlag(player1Data.Country),InitCharacterFlag(player2Data.Country));
			if (currentGametype != GameType.TUTORIAL) {
				infoManager.UpdateFlag (InitCharacterFlag (player1Data.Country), InitCharacterFlag (player2Data.Country));
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player1Data),player1Data,PlayerType.PLAYER);	
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player2Data),player2Data,PlayerType.PLAYER2);	
			}
			FXManager.instance.GetAllCharacterCountryForPrewarm(player1Data.Country,player2Data.Country,Country.NONE,Country.NONE);
			break;
		case GameType.DOUBLE:
			player1Data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER);
			player2Data = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
			CharacterData player3Data = DataManager.Instance.GetCharacterData(PlayerType.COPLAYER);
			CharacterData player4Data = DataManager.Instance.GetCharacterData(PlayerType.COAI);
			// Doubles show flags only for the two main players; the partners' countries reach only
			// the effect prewarm.
			inGameView.UpdateFlag(InitCharacterFlag(player1Data.Country),InitCharacterFlag(player2Data.Country));
			if (currentGametype != GameType.TUTORIAL) {
				infoManager.UpdateFlag (InitCharacterFlag (player1Data.Country), InitCharacterFlag (player2Data.Country));
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player1Data),player1Data,PlayerType.PLAYER);	
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player2Data),player2Data,PlayerType.PLAYER2);	
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player3Data),player3Data,PlayerType.COPLAYER);	
			}
			if (OnInitPlayer != null) {
				OnInitPlayer(InitCharacterModel(player4Data),player4Data,PlayerType.COAI);	
			}
			FXManager.instance.GetAllCharacterCountryForPrewarm(player1Data.Country,player2Data.Country,player3Data.Country,player4Data.Country);
			break;
		// An unknown type loads no characters, yet OnAllCharacterLoadComplete below still fires.
		default:
			Debug.Log("Game type not selected !!!");
			break;
		}
		
		if (OnAllCharacterLoadComplete != null) {
			OnAllCharacterLoadComplete ();
		}
	}
	public GameObject InitCharacterModel(CharacterData _data){
		// Ids of 100 and above get a generic body chosen by BodySize: 3 gives Large, 2 Medium, and
		// 1 or any other value Slim. Lower ids load their own model by FileName.
		if (_data.ID >= 100) {
			switch (_data.BodySize) {
			case 3:
				return assetLoader.LoadCharacter ("Player_Large");
			case 2:
				return assetLoader.LoadCharacter ("Player_Medium");
			case 1:
				return assetLoader.LoadCharacter ("Player_Slim");
			default:
				return assetLoader.LoadCharacter ("Player_Slim");
			}
		} 
		return assetLoader.LoadAI(_data.FileName);
	}
	public Sprite InitCharacterFlag(Country _c){
		// Both SELNORA countries share the first sprite of a separate set.
		if (_c == Country.SELNORA_1 || _c == Country.SELNORA_2) {
			return assetLoader.LoadSelnoraFlagSprite()[0];
		}
		if (flagList == null) {
			flagList = assetLoader.LoadAllFlagSprite();
		}
		for (int i = 0; i < flagList.Length; i++) {
			// Matches a sprite named as the enum in lower case; with no match the first flag in
			// the list is returned.
			if (flagList[i].name == _c.ToString().ToLower()) {
				return flagList[i];
			}
		}
		return flagList [0];
	}
	public void InitGameProperties(){
		// Resets the match flags and turns the in-game canvas on, which InitInGameUIElement left
		// off.
		isNewRound = true;
		isGameRunning = true;
		isGameEnd = false;
		isGameover = false;
		isGamePoint = false;
		inGameView.CanvasSwitcher (true);
	}
	public void InitTimeRecorder(){
		timeRecorder = new StopwatchUtil ();
	}

	public void InitGameplayController(){
		if (OnInitGameplay != null) {
			OnInitGameplay(currentGametype,currentGameMode);
		}
	}
	public void InitInGameUIElement(){
		uiController = new UIController ();
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		inGameView = new InGameView ();
		inGameView = GameObject.Find ("InGameUi").GetComponent<InGameView> ();
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			// Supershot and energy counters are shown only in local non-tutorial games.
			inGameView.UpdateSupershotCount(PlayerDataManager.Instance.Supershot);
			inGameView.UpdateEnergyCount(PlayerDataManager.Instance.Stamina);
		}
		if (gameplay != null) {
			gameplay.InitUIInGameElement (inGameView, uiController);
		}else{
			Debug.Log("GameController : UIInGame element initialize failed...");
		}
		// The canvas stays hidden through the cinematic until InitGameProperties turns it on.
		inGameView.CanvasSwitcher (false);
	}
	public void InitInGameAudio(){
		// Both audio components are read from the one InGameAudio object.
		audioHandler = GameObject.Find ("InGameAudio").GetComponent<InGameAudio> ();
		audienceHandler = GameObject.Find ("InGameAudio").GetComponent<AudienceController> ();
		if (gameplay != null) {
			gameplay.InitAudioElement (audioHandler, audienceHandler);
		}else{
			Debug.Log("GameController : Audio element initialize failed...");
		}
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			cinematicsGameplay.InitAudioElement (audioHandler, audienceHandler);
		}
	}
	public void AddEventListener(){
		// These subscriptions let this controller drive gameplay through its events during loading
		// and play.
		OnAllCharacterLoadComplete += gameplay.OnPlayerLoadComplete;
		OnStartGame += gameplay.StartGame;
		OnInitStadium += gameplay.InitStadium;
		OnInitPlayer += gameplay.InitPlayer;
		OnInitGameplay += gameplay.Initialize;
		OnGameOver += gameplay.OnGameOver;
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			OnInitPlayer += cinematicsGameplay.InitPlayer;
		}
		if (currentGametype != GameType.TUTORIAL && !isMultiplayer) {
			OnInitGameplay += cinematicsGameplay.Initialize;
		}
		// Gameplay reports back: scoring, round end, pause and resume, which stop and restart the
		// stopwatch, stats, analytics and cinematic requests.
		gameplay.OnCallUpdateScore += UpdateScore;
		gameplay.OnRoundOver += RoundEnd;
		gameplay.OnPauseGame += timeRecorder.StopTimeRecorder;
		gameplay.OnResumeGame += timeRecorder.StartTimeRecorder;
		gameplay.OnUpdatePlayerStats += OnUpdatePlayerStats;
		gameplay.OnUpdateSupershotCount += OnUpdateSupershotCount;
		gameplay.OnUpdateAnalytics+=OnUpdateAnalytics;
		gameplay.OnPlayCinematics += PlayCinematic;
	}
	public void RemoveEvent(){
		cinematics.OnSceneFinishedLoading = null;
		// Clears every subscriber of these events, including cinematicsGameplay's, then drops
		// gameplay's own callbacks.
		OnAllCharacterLoadComplete = null;
		OnStartGame = null;
		OnInitStadium = null;
		OnInitPlayer = null;
		OnInitGameplay = null;
		OnGameOver = null;
		OnTapToStart = null;
		gameplay.RemoveAllCallback();
	}
	public void PauseGame(){
		// Pausing is ignored before the match starts and after GameOver.
		if (!isGameRunning) {
			return;
		}
		gameplay.PauseGame ();
	}
	public void OnBackToMainMenuClicked(){
		// Asks for confirmation. Yes resumes gameplay, resets the game data, stores mode and type,
		// silences the crowd and returns to the menu; no only closes the box.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM,LanguageManager.Instance.GetText("mes_ingame_1"),LanguageManager.Instance.GetText("yes"),LanguageManager.Instance.GetText("no"),()=>{
			AlertMessageController.Instance.DestroyMessageBox(true);
			gameplay.ResumeGame();
			gameData.ResetGameDataSet();
			if(OnQuitGame != null ){ OnQuitGame(); }
			DataManager.Instance.OnSaveSelectedGameMode(currentGameMode);
			DataManager.Instance.OnSaveSelectedGameType(currentGametype);
			audienceHandler.AudienceStopAudio();
			SceneManager.GetInstance().BackToMenu();
		},()=>{
			AlertMessageController.Instance.DestroyMessageBox(false);
		},false);
	}
	public void StartNewRound(){
		// Shows the scores of the current game, whose index advances after each finished game, so
		// a new game shows its own scores.
		isGameEnd = false;
		timeRecorder.StartTimeRecorder ();
		inGameView.UpdatePlayerScore(1,gameData.DataHolder.player.Score[gameData.DataHolder.CurrentGameCount],1);
		inGameView.UpdatePlayerScore(2,gameData.DataHolder.opponent.Score[gameData.DataHolder.CurrentGameCount],1);
		if (isNewRound) {
			if (OnStartGame != null) {
				// A new game starts with the drawn starter at score 0.
				OnStartGame (randomStarter,isNewRound,0 );
			}
		} else {
			if (OnStartGame != null) {
				// Otherwise the last point winner serves with its side's score: PLAYER and
				// COPLAYER read PLAYER's score, and all other sides read AI's.
				OnStartGame (winner,isNewRound,(winner == PlayerType.PLAYER || winner == PlayerType.COPLAYER)?gameData.GetCurrentScore(PlayerType.PLAYER):gameData.GetCurrentScore(PlayerType.AI) );
			}
		}
	}
	public void RoundEnd(PlayerType _winner){
		// Lowers the crowd even when the match is no longer running.
		audienceHandler.AudienceIdleTalkLow (true);
		if (!isGameRunning) {
			return;
		}
		winner = _winner;
		// Marks the next point as mid-game; CheckifGameEnd sets isNewRound back when this point
		// finished the game.
		isNewRound = false;
		CheckifGameEnd ();
		if (!isGameover&&!isGameEnd) {
			StartNewRound ();
		}
        
	}
	public void GameEnd(){
		// Partners count as their main side, so the winner's shown name comes from the player1 or
		// player2 label.
		if (winner == PlayerType.PLAYER || winner == PlayerType.COPLAYER) {
			gameOverText = inGameView.player1Name.text;
		} else {
			gameOverText = inGameView.player2Name.text;
		}
		inGameView.scoredText2.text =  "winner";
		inGameView.scoredText.text =gameOverText.ToUpper();
		isGameEnd = true;
		// Restores the base winning score from DataManager, undoing any extension made by
		// CheckifNeedtoAddWinningScore during deuce.
		gameData.DataHolder.WinningScore = DataManager.Instance.GetCurrentWinningScore();
		// Stopping by name first ensures only one string-started wait is pending before it is
		// started again.
		StopCoroutine ("WaitToStartNewRound");
		StartCoroutine("WaitToStartNewRound");
	}
	public void GameOver(PlayerType _winner){
		winner = _winner;
		if (OnGameOver != null) {
			OnGameOver(_winner);
		}
		// DataManager stores the winner collapsed to PLAYER or PLAYER2, whatever side actually
		// won.
		if (_winner == PlayerType.PLAYER || _winner == PlayerType.COPLAYER) {
			DataManager.Instance.WinnerType = PlayerType.PLAYER;
		} else {
			DataManager.Instance.WinnerType = PlayerType.PLAYER2;
		}
		if (isMultiplayer) {
			DataManager.Instance.JoinAsType = gameplay.GetThisPlayerType();
		}
		// The win event (code 7) is logged only when the winner equals this client's player type.
		if (_winner == gameplay.GetThisPlayerType()) {
			OnUpdateAnalytics (7);
		}
		if (isMultiplayer) {
			if (_winner == gameplay.GetThisPlayerType()) {
				// The first argument is 1 for a win and 2 for a loss, counted once.
				PlayerDataManager.Instance.UpdateMultiplayerGameplayData(1,1);
			}else{
				PlayerDataManager.Instance.UpdateMultiplayerGameplayData(2,1);
			}
		}
		AnalyticController.LogSessionEvent ("Time_totalSeconds", timeRecorder.ElapsedSeconds, true);
		if (!isMultiplayer) {
			DailyAchievementProgressData progressData = new DailyAchievementProgressData();
			progressData.SmashCount = gameData.DataHolder.player.stat.SmashAttempt;
			progressData.SupershotCount = gameData.DataHolder.player.stat.SupershotCount;
			// Daily achievements are local only; a tournament win needs the winner to be exactly
			// PLAYER.
			progressData.WinGame = (winner == PlayerType.PLAYER || winner == PlayerType.COPLAYER)?true:false;
			progressData.WinTournament = false;
			if (currentGameMode == GameMode.TOURNAMENT){
				progressData.WinTournament = (winner == PlayerType.PLAYER)?true:false;
			}
			DataManager.Instance.DailyAchievementData = progressData;
			DailyAchievementController.Instance.UpdateProgress(progressData);
		}
		PlayCinematic ();
		UpdateFinalGameResult ();
		ShowMatchStatistic ();
		AnalyticController.EndSession ();
		// Clearing isGameRunning makes later RoundEnd and PauseGame calls return early.
		isGameRunning = false;
	}

	public IEnumerator WaitToStartNewRound(){
		// Shows the banner for 1.5 seconds, the same time the coroutine waits.
		inGameView.ActiveNoticeBanner (1.5f,0);
		yield return new WaitForSeconds (1.5f);
		// A decided match ends here; otherwise players are repositioned and board 2 is shown,
		// whose start leads to StartGame or OnTapToStart.
		if (isGameover) {			
			GameOver(winner);
		} else {
			audienceHandler.AudienceIdleTalkHigh();
			gameplay.RepositionPlayerData ();

			PlayCinematic ();
			infoManager.DisplayBoard(2);
		}
	}
	public void OnWaitingToStart(){
		StartNewRound ();
	}
	public bool UpdateScore(PlayerType _winner){
		// Pauses the stopwatch, and folds the stats of the finished point into the totals before
		// the score changes.
		timeRecorder.StopTimeRecorder ();
		UpdateGameResult();
		gameData.UpdateScore (_winner);
		if (_winner == PlayerType.PLAYER || _winner == PlayerType.COPLAYER) {
			// Only the scorer's score is tested for game point; the scorer's and opponent's scores
			// go to the deuce check in that order.
			isGamePoint = CheckifGamePoint (gameData.DataHolder.player.Score [gameData.DataHolder.CurrentGameCount]);
			CheckifNeedtoAddWinningScore (gameData.DataHolder.player.Score [gameData.DataHolder.CurrentGameCount],gameData.DataHolder.opponent.Score [gameData.DataHolder.CurrentGameCount]);
		} else {
			isGamePoint = CheckifGamePoint (gameData.DataHolder.opponent.Score [gameData.DataHolder.CurrentGameCount]);
			CheckifNeedtoAddWinningScore (gameData.DataHolder.opponent.Score [gameData.DataHolder.CurrentGameCount],gameData.DataHolder.player.Score [gameData.DataHolder.CurrentGameCount]);
		}
		if (isGamePoint) {
			audienceHandler.AudienceIdleTalkHigh();
		}
		inGameView.UpdatePlayerScore(1,gameData.DataHolder.player.Score[gameData.DataHolder.CurrentGameCount],1);
		inGameView.UpdatePlayerScore(2,gameData.DataHolder.opponent.Score[gameData.DataHolder.CurrentGameCount],1);
		// Always returns true.
		return true;
	}
	public bool CheckifGamePoint(int _score){ 
		// With WinningScore 21, a score of 20 is game point.
		return ( _score == gameData.DataHolder.WinningScore - 1 )? true:false;
	}
	public void CheckifNeedtoAddWinningScore(int _score1 , int _score2){
		// Deuce: the scorer just reached game point while level, such as 20–20 with WinningScore
		// 21. The winning score is raised through UpdateWinningScore while it is below
		// MaxWinningScore, and game point is cancelled.
		if (isGamePoint && gameData.DataHolder.WinningScore<gameData.DataHolder.MaxWinningScore && _score1 == _score2) {
			gameData.UpdateWinningScore();
			isGamePoint = false;
		}
	}
	public void CheckifGameEnd(){
		// A game ends when either side's score in the current game reaches WinningScore.
		if (gameData.DataHolder.player.Score [gameData.DataHolder.CurrentGameCount] >= gameData.DataHolder.WinningScore ||  gameData.DataHolder.opponent.Score[gameData.DataHolder.CurrentGameCount] >= gameData.DataHolder.WinningScore) {
			// The win is counted before the game index advances, so later score reads point at the
			// next game.
			gameData.UpdateWinningCount(winner);
			gameData.UpdateCurrentGameCount();
			isNewRound = true;
			if (OnGameEnd != null) {
				OnGameEnd (winner);
			}
			// Checked after the win count is updated; with MaxWinningCount 2, winning a second
			// game ends the match.
			isGameover = CheckifGameEndWithTwoWinningCount();
			GameEnd();
		} 
	}
	public bool CheckifGameEndWithTwoWinningCount(){
		if (gameData.DataHolder.player.WinningCount >= gameData.DataHolder.MaxWinningCount || gameData.DataHolder.opponent.WinningCount >= gameData.DataHolder.MaxWinningCount) {
			return true;
		}
		return false;
	}
	public int StadiumId{
		get{ return stadiumId;}
		// Setting the stadium notifies OnSyncStadium; SetPlayerId and CharacterId notify no one.
		set{
			stadiumId = value;
			if(OnSyncStadium != null){  OnSyncStadium();}
		}
	}
	public void SetPlayerId(int _p1 , int _p2 ){
		player1Id = _p1;
		player2Id = _p2;
	}
	public bool GetIsGameRunning(){
		return isGameRunning;
	}
	public int GetPlayer1Id(){
		return player1Id; 
	}
	public int GetPlayer2Id(){
		return player2Id;
	} 
	public int CharacterId{
		get{ return aIId; }
		set{
			aIId = value;
		}
	}
	public void SetRandomStarter(PlayerType _type){
		randomStarter = _type;
		if (OnSyncStarter != null) {
			OnSyncStarter ();
		}
	}
	public PlayerType GetRandomStarter(){
		PlayerType temp = PlayerType.NONE;
		if (isMultiplayer) {
			// Random.value lies in [0, 1], so values from 0.5 up pick PLAYER, giving an even
			// split; the other side is PLAYER2 in multiplayer and AI otherwise.
			temp = (Random.value >= 0.5f)?PlayerType.PLAYER:PlayerType.PLAYER2;
		} else {
			temp = (Random.value >= 0.5f)?PlayerType.PLAYER:PlayerType.AI;
		}
		return temp;
	}
	public void ResetLightSetting(){
		LightmapSettings.lightmaps = new LightmapData[0];
		LightmapSettings.lightProbes = null;
	}
	public void RunDebugMode(){
		// Development builds only. A and S set one side's current-game score to 21 and end the
		// point, which ends the game when WinningScore is 21 or less. D and F force GameOver.
		if (Debug.isDebugBuild) {
			if (Input.GetKeyUp (KeyCode.A)) {
				gameData.DataHolder.player.Score[gameData.DataHolder.CurrentGameCount]=21;
				RoundEnd(PlayerType.PLAYER);
			}
			if (Input.GetKeyUp (KeyCode.S)) {
				
				gameData.DataHolder.opponent.Score[gameData.DataHolder.CurrentGameCount]=21;
				RoundEnd(PlayerType.AI);
			}
			if (Input.GetKeyUp (KeyCode.D)) {
				GameOver(PlayerType.PLAYER);
			}
			if (Input.GetKeyUp (KeyCode.F)) {
				GameOver(PlayerType.AI);
			}
		}
	}
	void OnGUI(){
		if (isGameRunning) {
		}
		if (Debug.isDebugBuild) {
			
		}
	}
	public void RestartGame(){
		// Resets the match data, then StartGame starts a round; its full setup branch runs only
		// while isCinematicsPlaying is true.
		gameData.ResetGameDataSet();
		StartGame ();
	}
	public void OnOKClicked(){
		uiController.ActivateUI(false,"Result");
		// Returns to the menu only after the Result panel's hide transition completes;
		// BackToMainMenu then clears this callback.
		uiController.OnCompleteTransition +=BackToMainMenu;
	}
	public void BackToMainMenu(){
		gameplay.ResumeGame ();
		uiController.OnCompleteTransition =null;
		if(OnQuitGame != null){ OnQuitGame(); }
		// Stamina and supershot counts are zeroed on every exit through here.
		PlayerDataManager.Instance.Stamina  = 0;
		PlayerDataManager.Instance.Supershot = 0;
		// An unfinished match is reset and its mode and type stored; multiplayer then loads level
		// 7, and others return to the menu. A finished match loads level 2.
		if (!isGameover) {
			gameData.ResetGameDataSet();
			DataManager.Instance.OnSaveSelectedGameMode(currentGameMode);
			DataManager.Instance.OnSaveSelectedGameType(currentGametype);
			if (currentGameMode == GameMode.LAN || currentGameMode == GameMode.ONLINE) {
				SceneManager.GetInstance().LoadLevel(7);
			} else {
				SceneManager.GetInstance().BackToMenu();
			}
		} else {
			if (!isMultiplayer) {
				SceneManager.GetInstance().LoadLevel(2);
			} else {
				DataManager.Instance.OnSaveSelectedGameMode(currentGameMode);
				DataManager.Instance.OnSaveSelectedGameType(currentGametype);
				audienceHandler.AudienceStopAudio();
				SceneManager.GetInstance().LoadLevel(2);
			}
		}
	}

	public void BackToTournament(){
		if (!isGameover) {
			gameData.ResetGameDataSet();
			DataManager.Instance.OnSaveSelectedGameMode(currentGameMode);
			DataManager.Instance.OnSaveSelectedGameType(currentGametype);
			SceneManager.GetInstance().BackToMenu();
		}else{
			// A PLAYER win records a won match; after the final it loads level 2, otherwise it
			// resets game data and loads level 9. An AI win records a loss, and other winner types
			// take neither branch.
			if(winner == PlayerType.PLAYER ){
				TournamentDataManager.GetInstance().SetMatchState(true);
				TournamentDataManager.GetInstance().SaveTournamentData();
				if(TournamentDataManager.GetInstance().GetCurrentPlaces() == TournamentPlaces.Final )
				{
					audienceHandler.AudienceStopAudio();
					SceneManager.GetInstance().LoadLevel(2);
				}else{
					DataManager.Instance.ResetGameData();
					audienceHandler.AudienceStopAudio();
					SceneManager.GetInstance().LoadLevel(9);
				}
			}else if (winner == PlayerType.AI){
				TournamentDataManager.GetInstance().SetMatchState(false);
				TournamentDataManager.GetInstance().SaveTournamentData();
				audienceHandler.AudienceStopAudio();
				SceneManager.GetInstance().LoadLevel(2);
			}
		}

	}
	public void PlayCinematic(){
		// Each call spawns a new cinematic and repoints cinematics at it, so StartGame's
		// RemoveScene acts on the latest one.
		GameObject temp = (GameObject)Instantiate (cinematicsController);
		CameraManager.instance.EnableGameCamera(false);
		cinematics = temp.GetComponent<CinematicManager>();
		cinematics.PlayAllSceneLoop ();
	}

	public void OnUpdatePlayerStats(PlayerType _playerType , PlayerType _starterType , Ball.MovementType _ballType , int _smashSpeed){
		// A back smash counts an attempt and feeds the top smash speed; a net shot counts a net
		// play. Every report adds one rally to the starter's side.
		switch (_ballType) {
		case Ball.MovementType.BackSmash:
			OnUpdateSmashCount(_playerType);
			OnUpdateSmashSpeed(_playerType,_smashSpeed);
			break;
		case Ball.MovementType.Net:
			OnUpdateNetPlayCount(_playerType);
			break;
		}
		OnUpdateRallyCount (_starterType);
	}

	public void UpdateGameResult(){
		// Rally keeps the higher of the stored and the new count, while smash, net and supershot
		// counts are summed. For example, a stored rally of 8 and a new one of 5 keeps 8.
		if (player1Stat.RallyCount > gameData.DataHolder.player.stat.RallyCount) {
			gameData.DataHolder.player.stat.RallyCount = player1Stat.RallyCount;
		}
		if (player2Stat.RallyCount > gameData.DataHolder.opponent.stat.RallyCount) {
			gameData.DataHolder.opponent.stat.RallyCount = player2Stat.RallyCount;
		}
		gameData.DataHolder.player.stat.SmashAttempt += player1Stat.SmashAttempt;
		gameData.DataHolder.opponent.stat.SmashAttempt += player2Stat.SmashAttempt;
		// SmashSpeed is copied, not summed; the per-side value is already a running maximum and is
		// not zeroed below, so it spans the whole match.
		gameData.DataHolder.player.stat.SmashSpeed = player1Stat.SmashSpeed;
		gameData.DataHolder.opponent.stat.SmashSpeed = player2Stat.SmashSpeed;
		gameData.DataHolder.player.stat.NetPlay += player1Stat.NetPlay;
		gameData.DataHolder.opponent.stat.NetPlay += player2Stat.NetPlay;

		gameData.DataHolder.player.stat.SupershotCount += player1Stat.SupershotCount;
		gameData.DataHolder.opponent.stat.SupershotCount+= player2Stat.SupershotCount;
		player1Stat.RallyCount = 0;
		player2Stat.RallyCount = 0;
		player1Stat.SmashAttempt =0;
		player2Stat.SmashAttempt = 0;
		player1Stat.NetPlay =0;
		player2Stat.NetPlay = 0;
		player1Stat.SupershotCount = 0;
		player2Stat.SupershotCount = 0;
	}
	public void UpdateFinalGameResult(){
		// The match duration is the stopwatch time, which counts only unpaused play between
		// points.
		gameData.DataHolder.MatchDuration = timeRecorder.ElapsedTime;
	}
	public void ResetLocalResultData(){
		player1Stat = new PlayerStat ();
		player2Stat = new PlayerStat ();
	}
	public void ShowMatchStatistic(){
		if (!isMultiplayer) {
			// Local games store five stats by index: elapsed seconds, top smash speed, rally, net
			// plays and smash attempts.
			PlayerDataManager.Instance.UpdateGameplayPlayerStatData (1, timeRecorder.ElapsedSeconds);
			PlayerDataManager.Instance.UpdateGameplayPlayerStatData (2, (int)gameData.DataHolder.player.stat.SmashSpeed);
			PlayerDataManager.Instance.UpdateGameplayPlayerStatData (3, gameData.DataHolder.player.stat.RallyCount);
			PlayerDataManager.Instance.UpdateGameplayPlayerStatData (4, gameData.DataHolder.player.stat.NetPlay);
			PlayerDataManager.Instance.UpdateGameplayPlayerStatData (5, gameData.DataHolder.player.stat.SmashAttempt);
		}

		uiController.ActivateUI (false, "Left");
		uiController.ActivateUI (false, "Right");
		infoManager.DisplayBoard (3);
	}

	public void OnUpdateRallyCount(PlayerType _type){
		// Partners count toward the main side's counters; any other PlayerType is ignored.
		switch (_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			player1Stat.RallyCount++;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			player2Stat.RallyCount++;
			break;
		}
	}
	public void OnUpdateSupershotCount(PlayerType _type){
		switch (_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			player1Stat.SupershotCount++;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			player2Stat.SupershotCount++;
			break;
		}
	}
	public void OnUpdateSmashCount(PlayerType _type){
		switch (_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			player1Stat.SmashAttempt++;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			player2Stat.SmashAttempt++;
			break;
		}
	}
	public void OnUpdateNetPlayCount(PlayerType _type){
		switch (_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			player1Stat.NetPlay++;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			player2Stat.NetPlay++;
			break;
		}
	}
	public void OnUpdateSmashSpeed(PlayerType _type,int _value){
		switch (_type) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			// Keeps the highest smash speed seen.
			player1Stat.SmashSpeed = (_value>player1Stat.SmashSpeed)?_value:player1Stat.SmashSpeed;
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			player2Stat.SmashSpeed = (_value>player2Stat.SmashSpeed)?_value:player2Stat.SmashSpeed;
			break;
		}
	}

	public void OnUpdateAnalytics(int _dataType){
		// Codes 1 to 7 each log one session event with a count of 1; GameOver sends 7 for a win.
		switch (_dataType) {
		case 1 :
			AnalyticController.LogSessionEvent ("Input_northLong",1 , true);
			break;
		case 2 :
			AnalyticController.LogSessionEvent ("Input_northShort", 1 , true);
			break;
		case 3 :
			AnalyticController.LogSessionEvent ("Input_southLong", 1 , true);
			break;
		case 4 :
			AnalyticController.LogSessionEvent ("Input_SouthShort", 1 , true);
			break;
		case 5 : 
			AnalyticController.LogSessionEvent ("Count_supershot", 1 , true);
			break;
		case 6 :
			AnalyticController.LogSessionEvent ("Ball_smash", 1 , true);
			break;
		case 7 :
			AnalyticController.LogSessionEvent ("Game_win", 1 , true);
			break;
		default :
			Debug.Log("Analytics Data : Please enter appropriate data type !!");
			break;
		}
	}
}
