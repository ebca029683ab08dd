/*
 * Holds the game-wide session state in one persistent singleton: the preset character and stadium
 * lists, the character chosen for each player slot, the selected game type, mode, winning score
 * and stadium, the saved main-menu position, and whether the app has been reviewed. The first read
 * of Instance builds the object and runs Init, which loads game data, presets and the local
 * player's character in a fixed order. Menus and matches then read and write through its getters
 * and setters. Only the review flag is written to PlayerPrefs; everything else lives in memory and
 * is lost when the app quits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IFacebook;
using PlayerTags;
using RenmeNo.LeaderboardManager;

public class DataManager : MonoBehaviour
{
		private static DataManager instance;
		/// <summary>
		/// Lazily creates a GameObject named "~DataManager", adds this component and runs Init
		/// once, so the first caller pays the whole loading cost. The empty private setter means
		/// outside code cannot replace the instance.
		/// </summary>
		public static DataManager Instance {
				get {
						if (instance == null) {
								GameObject gameTypeViewObj = new GameObject ("~DataManager");
								gameTypeViewObj.AddComponent<DataManager> ();

								instance = gameTypeViewObj.GetComponent<DataManager> ();

								instance.Init ();
						}
						return instance;
				}
				private set {
				}
		}

		public readonly string GameVersion = "1.3.4";
		public readonly string PhotonAppId = "YOUR_PHOTON_APP_ID";
		public readonly string MultiplayerVersion = string.Empty;
		public readonly string PortNumber = string.Empty;
		/// <summary>
		/// Never assigned here, so it keeps the default value of its type.
		/// </summary>
		public readonly JumpSmashVersion JumpSmashVersion;
		public readonly int VoidFullGameAmount = 1000;

		private bool isTapToStartPage = true;
		public bool IsTapToStartPage {
				get {
						return isTapToStartPage;
				}
				set {
						isTapToStartPage = value;
				}
		}

		private bool isApplicationLoaded = false;
		public bool IsApplicationLoaded {
				get {
						return isApplicationLoaded;
				}
				set {
						isApplicationLoaded = value;
				}
		}

		private bool isMenuScene = false;
		public bool IsMenuScene {
				get {
						return isMenuScene;
				}
				set {
						isMenuScene = value;
				}
		}

		private bool isJoinedGame = false;
		public bool IsJoinedGame {
				get {
						return isJoinedGame;
				}
				set {
						isJoinedGame = value;
				}
		}

		private PlayerType winner;
		public PlayerType WinnerType {
				get {
						return winner;
				}
				set {
						winner = value;
				}
		}

		private PlayerType joinAs;
		public PlayerType JoinAsType {
				get {
						return joinAs;
				}
				set {
						joinAs = value;
				}
		}

		private bool isShowAds = false;
		public bool IsShowAds {
				get {
						return isShowAds;
				}
				set {
						isShowAds = value;
				}
		}

		private bool isShowPlayerTag = false;
		public bool IsShowPlayerTag {
				get {
						return isShowPlayerTag;
				}
				set {
						isShowPlayerTag = value;
				}
		}

		private bool isShowReview;

		public bool IsShowReview {
				get {
						return isShowReview;
				}
				set {
						isShowReview = value;
				}
		}

		private bool isReviewed;

		/// <summary>
		/// Every assignment is written straight to PlayerPrefs under "Review" as 1 or 0 and saved,
		/// so the flag survives restarts; LoadReviewSave reads it back.
		/// </summary>
		public bool IsReviewed {
				get {
						return isReviewed;
				}
				set {
						isReviewed = value;
						int reviewInt = isReviewed ? 1 : 0;
						PlayerPrefs.SetInt ("Review", reviewInt);
						PlayerPrefs.Save ();
				}
		}

		/// <summary>
		/// Cached copy of the chosen winning score, kept apart from gameData so ResetWinningScore
		/// can restore it later.
		/// </summary>
		private int thisWinScore;

		private CharacterDataController characterData;
		private PlayerCharacterDataController playerData;
		private GameDataController gameDataController;
		private List<CharacterData> characterDataList;

		private StadiumDataController stadiumData;
		private List<StadiumData> stadiumDataList;

		private GameData gameData;

		private CharacterData thisCharacterData;
		private CharacterData player1Data;
		private CharacterData player2Data;
		private CharacterData coPlayer1Data;
		private CharacterData coPlayer2Data;

		private List<SelectedCharacter> selectedCharacter;

		private int stadiumId;

		private bool isStateAvailable;
		private int mainMenuState;
		private int mainMenuSubState;

		private DailyAchievementProgressData achievementData;

		/// <summary>
		/// Order matters: CreateNewGameData needs the controller built by LoadGameData, and
		/// LoadCharacterData reads PlayerDataManager.Instance, which may create that singleton as a
		/// side effect.
		/// </summary>
		private void Init ()
		{
				// Keeps the manager alive across scene loads, so every scene reads the same state.
				DontDestroyOnLoad (this.gameObject);

				LoadGameData ();
				CreateNewGameData ();
				LoadAllPresetCharacter ();
				LoadAllStadium ();
				LoadCharacterData ();

				LoadReviewSave ();
		}

		public void LoadGameData ()
		{
				gameDataController = new GameDataController ("GameData");

				if (gameDataController == null) {
						Debug.Log ("GameTypeSelection : Not able to load GameData.asset file !!!");
						return;
				}
		}

		public void CreateNewGameData ()
		{
				if (gameDataController == null) {
						Debug.Log ("Default game data not initialized...");
						return;
				}

				gameDataController.CreateNewGameDataInstance ();
				gameData = gameDataController.DataHolder;
		}

		public void LoadAllPresetCharacter ()
		{
				if (characterData == null) {
						characterData = new CharacterDataController ();
				}

				characterData.LoadAllCharacterData ();
				// Copies the controller's list before ClearLoadedData, so this copy is the only
				// list kept. Stadiums below are not cleared this way.
				characterDataList = new List<CharacterData> (characterData.GetCharacterDataList ());
				characterData.ClearLoadedData ();
		}

		public void LoadAllStadium ()
		{
				if (stadiumData == null) {
						stadiumData = new StadiumDataController ();
				}

				stadiumData.LoadAllStadiumData ();
				stadiumDataList = new List<StadiumData> (stadiumData.GetStadiumDataList ());
		}

		public void LoadCharacterData ()
		{
				// Makes the local player's own character the default for the PLAYER slot.
				thisCharacterData = PlayerDataManager.Instance.characterData;
				player1Data = thisCharacterData;
		}

		public List<CharacterData> GetCharacterDataList ()
		{
				return characterDataList;
		}

		/// <summary>
		/// Sorts the shared list in place by Level, highest first. Every caller holding this list
		/// sees the new order, and GetCharacterData's index-2 fallback shifts with it.
		/// </summary>
		public List<CharacterData> GetLevelSortedCharacterDataList ()
		{
				characterDataList.Sort (delegate(CharacterData x, CharacterData y) {
						return y.Level.CompareTo (x.Level);
				});

				return characterDataList;
		}

		/// <summary>
		/// Puts unlocked characters first, each group in ascending ID. Example: unlocked IDs 5 and
		/// 2 with locked ID 1 come out as 2, 5, 1. Like the other sorts, it reorders the shared
		/// list.
		/// </summary>
		public List<CharacterData> GetIDUnlockedSortedCharacterDataList ()
		{
				characterDataList.Sort (delegate(CharacterData x, CharacterData y) {
						if (x.IsUnlocked == y.IsUnlocked) {
								return x.ID.CompareTo (y.ID);
						} else {
								return x.IsUnlocked ? -1 : 1;  
						}
				});

				return characterDataList;
		}

		public List<StadiumData> GetIDUnlockedSortedStadiumDataList ()
		{
				stadiumDataList.Sort (delegate(StadiumData x, StadiumData y) {
						if (x.IsUnlocked == y.IsUnlocked) {
								return x.StadiumID.CompareTo (y.StadiumID);
						} else {
								return x.IsUnlocked ? -1 : 1;  
						}
				});

				return stadiumDataList;
		}

		/// <summary>
		/// Only moves unlocked entries ahead of locked ones. List.Sort is not stable, so the order
		/// inside each group is not guaranteed.
		/// </summary>
		public List<CharacterData> GetIsUnlockedSortedCharacterDataList ()
		{
				characterDataList.Sort (delegate(CharacterData x, CharacterData y) {
						return y.IsUnlocked.CompareTo (x.IsUnlocked);
				});

				return characterDataList;
		}

		public List<StadiumData> GetStadiumDataList ()
		{
				return stadiumDataList;
		}

		/// <summary>
		/// An empty slot falls back to whatever preset sits at index 2 in the list's current order.
		/// Slots can be empty when nothing was chosen, or when GetCharacterDataById found no match.
		/// Types not in the switch get a freshly constructed CharacterData.
		/// </summary>
		public CharacterData GetCharacterData (PlayerType _type)
		{
				switch (_type) {
				case PlayerType.PLAYER:
						return player1Data ?? characterDataList [2];
				case PlayerType.PLAYER2:
				case PlayerType.AI:
						return player2Data ?? characterDataList [2];
				case PlayerType.COPLAYER:
						return coPlayer1Data ?? characterDataList [2];
				case PlayerType.COAI:
						return coPlayer2Data ?? characterDataList [2];
				}

				return new CharacterData ();
		}

		public CharacterData GetThisCharacterData ()
		{
				return thisCharacterData;
		}

		public void UpdatePlayerStat (int _type, int _value)
		{
				PlayerDataManager.Instance.UpdatePlayerStat (_type, _value);
		}

		/// <summary>
		/// Counts the unlocked characters from the given country and stops once two are found.
		/// Returns true only when at least two are unlocked, so a country with one unlocked
		/// character gives false.
		/// </summary>
		public bool CheckIfBothCharacterUnlocked (Country _country)
		{
				int isUnlocked = 0;
				for (int i = 0; i < characterDataList.Count; i++) {
						if (characterDataList [i].Country == _country) {
								if (characterDataList [i].IsUnlocked) {
										isUnlocked++;
								}

								if (isUnlocked >= 2) {
										break;
								}
						}
				}

				return isUnlocked >= 2 ? true : false;
		}

		public string GetPlayerStringData ()
		{
				return PlayerDataManager.Instance.dataController.GetAllData ();
		}

		public void SetBothPlayerData (string _p1, string _p2)
		{
				// Each call builds a fresh controller and fresh CharacterData instances. Both
				// slots are rebuilt from the two strings, replacing any earlier choice.
				playerData = new PlayerCharacterDataController ();
				player1Data = ScriptableObject.CreateInstance<CharacterData> ();
				player2Data = ScriptableObject.CreateInstance<CharacterData> ();

				playerData.SetAllData (_p1, player1Data);
				playerData.SetAllData (_p2, player2Data);
		}

		/// <summary>
		/// Only PLAYER and PLAYER2 are handled; other types just discard the new controller. After
		/// SetAllData fills the new instance, the slot is set to whatever the controller's
		/// GetCharacterData returns.
		/// </summary>
		public void SetPlayerData (PlayerType _type, string _p)
		{
				playerData = new PlayerCharacterDataController ();

				switch (_type) {
				case PlayerType.PLAYER:
						player1Data = ScriptableObject.CreateInstance<CharacterData> ();

						playerData.SetAllData (_p, player1Data);
						player1Data = playerData.GetCharacterData ();
						break;
				case PlayerType.PLAYER2:
						player2Data = ScriptableObject.CreateInstance<CharacterData> ();

						playerData.SetAllData (_p, player2Data);
						player2Data = playerData.GetCharacterData ();
						break;
				}
		}

		public string GetPlayerName (PlayerType _type)
		{
				// This default is returned for every type other than PLAYER and PLAYER2, such as
				// AI or the co-player slots.
				string name = "JumpSmash 15";
				switch (_type) {
				case PlayerType.PLAYER:
						name = player1Data.FullName;
						break;
				case PlayerType.PLAYER2:
						name = player2Data.FullName;
						break;
				}

				return name;
		}

		public GameData GetGameData ()
		{
				return gameData;
		}

		public GameDataController GetGameDataController ()
		{
				return gameDataController;
		}

		/// <summary>
		/// Saves the current type and mode before resetting the data set, then writes them back, so
		/// a reset keeps the player's selection.
		/// </summary>
		public void ResetGameData ()
		{
				GameType type = gameData.MGameType;
				GameMode mode = gameData.MGameMode;

				gameDataController.ResetGameDataSet ();

				OnSaveSelectedGameType (type);
				OnSaveSelectedGameMode (mode);
		}

		public void OnSaveSelectedGameMode (GameMode _mode)
		{
				gameData.MGameMode = _mode;
		}

		public void OnSaveSelectedGameType (GameType _type)
		{
				gameData.MGameType = _type;
		}

		/// <summary>
		/// Writes the score both to the cache and to gameData. GetCurrentWinningScore reads the
		/// cache, not gameData.
		/// </summary>
		public void OnSaveSelectedWinningScore (int _winScore)
		{
				thisWinScore = _winScore;
				gameData.WinningScore = _winScore;
		}

		/// <summary>
		/// Any value of zero or less reads back as 1; for example, the unset default of 0 selects
		/// stadium 1.
		/// </summary>
		public int StadiumID {
				get {
						if (stadiumId <= 0) {
								return 1;
						}
						return stadiumId;
				}
				set {
						stadiumId = value;
				}
		}

		public GameMode GetCurrentGameMode ()
		{
				return gameData.MGameMode;
		}

		public GameType GetCurrentGameType ()
		{
				return gameData.MGameType;
		}

		public int GetCurrentWinningScore ()
		{
				return thisWinScore;
		}

		public void ResetWinningScore ()
		{
				gameData.WinningScore = thisWinScore;
		}

		/// <summary>
		/// Scans the whole list, so the last entry with a matching ID wins. With no match, the
		/// caller gets a new, empty StadiumData instead of null.
		/// </summary>
		public StadiumData GetCurrentSelectedStadium ()
		{
				StadiumData stadiumData = ScriptableObject.CreateInstance<StadiumData> ();

				foreach (var data in stadiumDataList) {
						if (data.StadiumID == StadiumID) {
								stadiumData = data;
						}
				}

				return stadiumData;
		}

		/// <summary>
		/// Unlike the lookup above, this returns the first stadium for the country.
		/// </summary>
		public StadiumData GetStadiumbyCountry (Country _country)
		{
				StadiumData stadiumData = ScriptableObject.CreateInstance<StadiumData> ();

				foreach (var data in stadiumDataList) {
						if (data.StadiumCountry == _country) {
								return data;
						}
				}

				return stadiumData;
		}

		public void OnSaveSelectedCharacter (SelectedCharacter _sel)
		{
				int id = _sel.id;
				CharacterData chara = ScriptableObject.CreateInstance<CharacterData> ();
				chara = GetCharacterDataById (id);

				switch (_sel.playerType) {
				case PlayerType.PLAYER:
						player1Data = chara;
						break;
				case PlayerType.PLAYER2:
				case PlayerType.AI:
						player2Data = chara;
						break;
				case PlayerType.COPLAYER:
						coPlayer1Data = chara;
						break;
				case PlayerType.COAI:
						coPlayer2Data = chara;
						break;
				}
		}

		/// <summary>
		/// ID 0 means the local player's own character. Other IDs return the first preset with that
		/// ID, or null, which OnSaveSelectedCharacter then stores as-is.
		/// </summary>
		public CharacterData GetCharacterDataById (int _id)
		{
				if (_id == 0) {
						return thisCharacterData;
				} else {
						foreach (var data in characterDataList) {
								if (data.ID == _id) {
										return data;
								}
						}
				}

				return null;
		}

		public CharacterData GetCharacterDataByUnlockAt (int _unlockAt)
		{
				foreach (var data in characterDataList) {
						if (data.UnlockAt == _unlockAt) {
								return data;
						}
				}
				return null;
		}

		/// <summary>
		/// Stores a menu position to return to. GetIsStateAvailable stays true until
		/// ResetMainMenuState clears it and zeroes both states.
		/// </summary>
		public void SetCurrentState (int _main, int _sub)
		{
				isStateAvailable = true;

				mainMenuState = _main;
				mainMenuSubState = _sub;
		}

		public void ResetMainMenuState ()
		{
				isStateAvailable = false;

				mainMenuState = 0;
				mainMenuSubState = 0;
		}

		public bool GetIsStateAvailable ()
		{
				return isStateAvailable;
		}

		public int GetMainState ()
		{
				return mainMenuState;
		}

		public int GetSubState ()
		{
				return mainMenuSubState;
		}

		public DailyAchievementProgressData DailyAchievementData {
				get {
						return achievementData;
				}
				set {
						achievementData = value;
				}
		}

		/// <summary>
		/// Clears the in-memory progress only; nothing here persists it.
		/// </summary>
		public void ResetDailyAchievementData ()
		{
				achievementData = null;
		}

		/// <summary>
		/// The show-review flag always starts false on launch. On first run "Review" is created as
		/// 0 and isReviewed keeps its default false; otherwise only a stored 1 counts as reviewed.
		/// </summary>
		private void LoadReviewSave ()
		{
				isShowReview = false;

				//In first time there is no data saved in the device.
				if (!PlayerPrefs.HasKey ("Review")) {
						PlayerPrefs.SetInt ("Review", 0);
						PlayerPrefs.Save ();
				} else {
						int state = PlayerPrefs.GetInt ("Review");
						isReviewed = state == 1 ? true : false;
				}

				Debug.Log ("isReviewed : " + isReviewed);
		}
}
