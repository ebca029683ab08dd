/*
 * Keeps the player's persistent state (account, login, character, gameplay stats, purchases,
 * unlocked characters, promo codes, scene counts, tips and daily achievements) in one lazily
 * created singleton component that survives scene loads. Each category is flattened to a
 * '|'-separated string and stored through SaveManager under its own DataKey. The nested classes
 * GameplayData, AccountData, LoginData and IAPData each own one such format, with a parse method
 * and a matching build method. Init calls SaveManager.LoadKey and then every Load method; a loader
 * that finds no stored key writes the in-memory defaults at once, so the key exists afterwards.
 * Setters and Update methods change a field and then call the matching Save method, which writes
 * the key, flushes with SaveManager.SaveKey and, in most cases, starts SavingIndication to show a
 * brief loading indicator.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerDataManager : MonoBehaviour 
{
	//-------------------------------------------
	// Object references
	//-------------------------------------------

	public class GameplayData
	{
		public int totalWin = 0;
		public int totalLose = 0;
		public int totalGamePlayed = 0;
		public int winRate = 0;
		public int ranking = 0;
		/// <summary>
		/// Replaced by an "hh:mm:ss" string built from TotalSeconds whenever
		/// UpdateGameplayPlayerStatData receives type 1.
		/// </summary>
		public string totalPlayedTime = "00.00.00";
		
		public int TotalSeconds = 0;
		public int SmashSpeed = 0;
		public int RallyCount = 0;
		public int NetShot = 0;
		public int SmashAttempt = 0;
		
		public GameplayData ()
		{
		}
		
		public void SetAllData(string allData)
		{
			// Field positions 0 to 10 are read by index, so a stored string with fewer than eleven
			// fields throws IndexOutOfRangeException, and a non-numeric field makes int.Parse
			// throw FormatException.
			string[] value = allData.Split('|');
			
			// Class variable Assignment
			totalWin = int.Parse(value[0]);
			totalLose = int.Parse (value[1]);
			totalGamePlayed = int.Parse (value[2]);
			winRate = int.Parse (value[3]);
			ranking = int.Parse (value[4]);
			totalPlayedTime = value[5];
			TotalSeconds = int.Parse (value[6]);
			SmashSpeed = int.Parse (value[7]);
			RallyCount = int.Parse (value[8]);
			NetShot = int.Parse (value[9]);
			SmashAttempt = int.Parse (value[10]);
		}
		
		public string GetAllData()
		{
			// Every field is followed by '|', including the last, so Split in SetAllData yields a
			// twelfth empty element, which is never read.
			string temp = totalWin.ToString () + "|" +
				totalLose.ToString () + "|" +
					totalGamePlayed.ToString () + "|" +
					winRate.ToString () + "|" +
					ranking.ToString () + "|" +
					totalPlayedTime + "|" +
					TotalSeconds.ToString () + "|" +
					SmashSpeed.ToString () + "|" +
					RallyCount.ToString () + "|" + 
					NetShot.ToString () + "|" +
					SmashAttempt.ToString () + "|";
			return temp;
		}
	}
	
	/// <summary>
	/// Wallet, energy, login and logout times, and training state, serialized as fifteen
	/// '|'-separated fields; a new instance supplies the defaults written for an account that has
	/// no saved data yet.
	/// </summary>
	public class AccountData
	{
		public string userName = string.Empty;
		public int jsCoin = 15000; // 15000
		public int jsGold = 1000; // 1000
		public int energy = 100; 
		/// <summary>
		/// Written out with TimeSpan.ToString and read back with TimeSpan.Parse, which accepts that
		/// format.
		/// </summary>
		public TimeSpan lastEnergyTime;
		public DateTime lastLogoutTime = DateTime.Now;
		public DateTime lastLoginTime = DateTime.Now;
		public int multiplayerRank = 0;
		
		public bool isFirstTime = true;
		public bool isDefaultPlayerData = true;
		
		public bool isTraining = false;
		public int trainingType = 0;
		public int remainingTime = 0;
		public int totalTime = 0;
		public DateTime trainingLastStarted = DateTime.Now;
		
		/// <summary>
		/// The field initializers use DateTime.Now; these assignments replace those three times
		/// with DateTimeController's current time.
		/// </summary>
		public AccountData ()
		{
			lastLogoutTime = DateTimeController.GetCurrentTime();
			lastLoginTime = DateTimeController.GetCurrentTime();
			trainingLastStarted = DateTimeController.GetCurrentTime();
		}
		
		public void SetBasicAcountData(string allData)
		{
			string[] value = allData.Split('|');
			
			// Class variable Assignment
			userName = value[0];
			jsCoin = int.Parse(value[1]);
			jsGold = int.Parse(value[2]);
			energy = int.Parse (value[3]);
			// The DateTime fields are parsed with the current culture, matching the
			// culture-dependent DateTime.ToString used in GetBasicAcountData, so a save written
			// under one culture may fail to parse under another.
			lastEnergyTime = TimeSpan.Parse(value[4]);
			lastLoginTime = DateTime.Parse (value[5]);
			lastLogoutTime = DateTime.Parse (value[6]);
			multiplayerRank = int.Parse (value[7]);
			isFirstTime = bool.Parse(value[8]);
			isDefaultPlayerData = bool.Parse (value[9]);
			isTraining = bool.Parse (value[10]);
			trainingType = int.Parse (value[11]);
			remainingTime = int.Parse (value[12]);
			totalTime = int.Parse (value[13]);
			trainingLastStarted = DateTime.Parse (value[14]);
		}
		
		public string GetBasicAcountData()
		{
			// userName is written without escaping, so a name containing '|' would shift every
			// later field when SetBasicAcountData reads it back.
			string temp = userName + "|" +
				jsCoin + "|" +
					jsGold + "|" +
					energy + "|" +
					lastEnergyTime + "|" +
					lastLoginTime.ToString () + "|" +
					lastLogoutTime.ToString () + "|" +
					multiplayerRank.ToString () + "|" +
					isFirstTime.ToString () + "|" +
					isDefaultPlayerData.ToString () + "|" +
					isTraining.ToString () + "|" +
					trainingType.ToString () + "|" +
					remainingTime.ToString () + "|" +
					totalTime.ToString () + "|" +
					trainingLastStarted;
			return temp;
		}
		
	}

	// --------------------------------------------
	public class LoginData
	{
		public string userName = string.Empty;
		public string password = string.Empty;
		
		public bool isAutoLogin = false;
		public int loginStatus = 0;
		
		public bool isAvailableForReward = true;
		/// <summary>
		/// isAvailableForReward starts as true and keeps that value when a stored record has only
		/// four fields.
		/// </summary>
		public LoginData ()
		{
		}
		
		public void SetBasicLoginData(string allData)
		{
			string[] value = allData.Split('|');
            int valueLength = value.Length;
			
			// Class variable Assignment
			userName = value[0].Replace("%7C", "|").Replace("%25", "%");
			password = value[1].Replace("%7C", "|").Replace("%25", "%");
			isAutoLogin = bool.Parse(value[2]);
			loginStatus = int.Parse(value[3]);

            // Assign value from save
            if(valueLength > 4)
            {             
			    isAvailableForReward = bool.Parse(value[4]);
			}
		}
		
		public string GetBasicLoginData()
		{
			// '%' is escaped before '|', so the "%" inside each new "%7C" is not escaped a second
			// time.
			string temp = userName.Replace("%", "%25").Replace("|", "%7C") + "|" +
				password.Replace("%", "%25").Replace("|", "%7C") + "|" +
					isAutoLogin.ToString () + "|" +
					loginStatus.ToString () + "|" +
					isAvailableForReward.ToString ();
			return temp;
		}
	}
	
	// ----------------- IAP Class handler ---------------------
	public class IAPData
	{
		private List<string> IAPHistory;
		
		public IAPData ()
		{
			IAPHistory = new List<string> ();
		}
		
		/// <summary>
		/// Appends to whatever is already in the list and does not check for duplicates.
		/// LoadIAPData does not call it for an empty string, since Split would produce one empty
		/// entry.
		/// </summary>
		public void SetIAPHistorydData(string allData)
		{
			string[] value = allData.Split('|');
			
			for (int i = 0; i < value.Length; ++i)
			{
				IAPHistory.Add(value[i]);
			}
		}
		
		public string GetIAPHistoryData()
		{
			string temp = string.Empty;
			
			// Adds '|' after every entry except the last; an empty history gives an empty string.
			for(int i = 0; i < IAPHistory.Count; ++i)
			{
				if (i == IAPHistory.Count - 1)
				{
					temp += IAPHistory[i].ToString();
                    break;
				}
				temp += IAPHistory[i].ToString() + "|";
			}
			
			return temp;
		}
		
		/// <summary>
		/// The duplicate check is an exact, case-sensitive match, and nothing is persisted here;
		/// the callers in this class call SaveIAPData afterwards.
		/// </summary>
		public void AddIAPData(string _id)
		{
			if (CheckHistory (_id))
			{
				Debug.Log ("PlayerDataManager : Duplicated purchase item detected...");
				return;
			}
			IAPHistory.Add (_id);
		}
		
		public bool CheckHistory(string _id)
		{
			return IAPHistory.Contains (_id);
		}
	}
    //------------------------------------------
	
	private static PlayerDataManager instance;
	
	public AccountData accountData;
	public LoginData loginData;
	public CharacterData characterData;
	public GameplayData gameplayData;
	public IAPData iapData;
	
	/// <summary>
	/// Created in LoadPlayerData when missing; it converts the stored player string to and from the
	/// CharacterData held in characterData.
	/// </summary>
	public PlayerCharacterDataController dataController;
	#region Constant Variables
	/// <summary>
	/// Upper limit applied to both JSGold and JSCoin after the reload check in their setters.
	/// </summary>
	public readonly int maxJSGoldCoin = 99999;
	/// <summary>
	/// JSGold assignments larger than this are rejected outright, with no clamp, event or save.
	/// </summary>
	public readonly int maxReloadJSGold = 99999;
	public readonly int maxReloadJSCoin = 99999;
	public readonly int maxEnergyPremium = 100;
	/// <summary>
	/// Not read anywhere in this class; MaxEnergy returns maxEnergyPremium.
	/// </summary>
	public readonly int maxEnergyFree = 60;
	/// <summary>
	/// Upper limit for both Stamina and Supershot.
	/// </summary>
	public readonly int maxStaminaSupershot = 99;
	#endregion
	
	/// <summary>
	/// Held only in memory: Stamina and Supershot clamp these values but no Save method writes
	/// them.
	/// </summary>
	private int availableStaminaCharge;
	private int availableSupershotCharge;
		
	/// <summary>
	/// Set in Init to the time this session started; saved as lastLoginTime at quit and each time
	/// Energy is set.
	/// </summary>
	private DateTime currentLoginTime = DateTime.Now;
	
	//=================================================
	// Initialization and Validation variables
	//=================================================
	private bool isSaving = false;
	/// <summary>
	/// Cleared in Init when the stored logout time fails DateTimeController.IsValidUTCPeriod; while
	/// false, lastLogoutTime is never overwritten for the rest of the session.
	/// </summary>
	private bool isValidDateTime = true;
	//=================================================
	
	//Event system
	public Action<int> OnConditionValueChanged;
	public Action<int> OnJSCoinValueChanged;
	public Action<int> OnJSGoldValueChanged;
	
	#region Purchased Item Variable
	/// <summary>
	/// Default item IDs; LoadPurchasedItem replaces them with the stored list whenever that list is
	/// non-empty.
	/// </summary>
	public List<int> purchasedItemList = new List<int>
	{
		100,
		200,
		300,
		400
	};
	#endregion
	#region Unlocked Character Variables
	/// <summary>
	/// Default character IDs; LoadUnlockedCharacterData adds stored IDs to these instead of
	/// replacing them, so the defaults always remain in the list.
	/// </summary>
	public List<int> unlockedCharacterList = new List<int>
	{
		26,
		30,
		12,
		6,
		16,
		10,
		29,
		25
	};
	#endregion
	
	#region Promot Code List
	public List<string> promoCodeList;
	#endregion
	
	#region Daily Achievement Variables
		
	/// <summary>
	/// Achievement key to value pairs, saved as "key,value" entries joined by '|'.
	/// </summary>
	public Dictionary<string, string> dailyAchievementDict;
	public bool loadFirstTimeDailyAchievement = false;
	public bool completeDailyAchievement = false;
	public DateTime dailyAchievementDateTime;
	
	#endregion
	
	//--- Properties
	
	// Singleton Access
	public static PlayerDataManager Instance
	{
		// The first access creates a GameObject named "~PlayerDataManager", adds this component
		// and runs Init, so every load happens before the caller gets the instance.
		get
		{
			if (instance == null)
			{
				var manager = new GameObject("~PlayerDataManager");
				manager.AddComponent<PlayerDataManager>();
				
				instance = manager.GetComponent<PlayerDataManager>();
				instance.Init ();
			}
			return instance;
		}
		private set{}
	}
	
	#region Custom Function
	
	private void Init()
	{
		// Keeps the manager, and the data it holds, alive across scene changes.
		DontDestroyOnLoad(gameObject);
		// Must come first, because every Load method below reads its data through
		// SaveManager.GetKey.
		SaveManager.LoadKey();
		LoadIAPData();
		LoadAccountData ();
		LoadLoginData ();
		LoadPlayerData ();
		LoadGameplayData ();
		LoadPurchasedItem ();
		LoadUnlockedCharacterData ();
		LoadUsedPromoCodes ();
		LoadSceneCountData ();
		LoadTipData ();
		LoadDailyAchievements ();
		// LoadDailyAchievementsDetail resets its three fields before reading, so it runs after
		// LoadDailyAchievements and does not depend on it.
		LoadDailyAchievementsDetail ();
		
		// Taken after all loads; accountData.lastLoginTime is only overwritten with this at quit
		// or when Energy is set.
		currentLoginTime = DateTimeController.GetCurrentTime();
		
		// Validate UTC future time or not
		if(!DateTimeController.IsValidUTCPeriod(accountData.lastLogoutTime))
		{
			Debug.Log("===== INVALID TIME DETECTED =====");
			isValidDateTime = false;
		}
	}
	
	
	// Called when the application quits
	private void OnApplicationQuit()
	{
		// The login time saved is the session's start time, not the quit time.
		accountData.lastLoginTime = currentLoginTime;		
		
		if(isValidDateTime)
		{
			accountData.lastLogoutTime = DateTimeController.GetCurrentTime();
		}
		
		// Schedules the COME_BACK notification before saving the account data.
		PushNotificationManager.Instance.SetupPushNotification(NotificationType.COME_BACK);
		Debug.Log ("===== APPLICATION QUIT =====");
		
		SaveAccountData();
	}
	
	/// <summary>
	/// Saves scene counts each time a level loads, so the counts SceneManager keeps are persisted
	/// per scene change and do not wait until quit.
	/// </summary>
	private void OnLevelWasLoaded(int _id)
	{
		SaveSceneCountData ();
	}
	
	// ========================= Loading Data =========================
	
	public void LoadPlayerData()
	{
		if (dataController == null)
		{
			dataController = new PlayerCharacterDataController();
		}
			
			
		// A fresh ScriptableObject is passed to dataController.SetAllData when stored data exists;
		// in every case characterData is then taken from dataController.GetCharacterData.
		characterData = ScriptableObject.CreateInstance<CharacterData>();
		
		// With no stored player data, the controller loads its own character data through SetPath
		// and LoadPlayerCharacterData, and that result is saved at once so the key exists next
		// time.
		if (SaveManager.GetKey<string> (DataKey.KEY_PLAYER_DATA) == null)
		{
			dataController.SetPath();
			dataController.LoadPlayerCharacterData();
			
			SavePlayerData();
		}
		else
		{
			dataController.SetAllData(SaveManager.GetKey<string> (DataKey.KEY_PLAYER_DATA), characterData);
		}
		
		characterData = dataController.GetCharacterData ();
	}
	
	public void LoadGameplayData()
	{
		if (gameplayData == null)
		{
			gameplayData = new GameplayData();
		}
		
		// Missing key: the current, possibly default, GameplayData is saved, which creates the
		// key.
		if (SaveManager.GetKey<string> (DataKey.KEY_PLAYER_GAME_DATA) == null)
		{
			SaveGameplayData();
		}
		else
		{
			gameplayData.SetAllData(SaveManager.GetKey<string> (DataKey.KEY_PLAYER_GAME_DATA));
		}
	}
	
	public void LoadAccountData()
	{
		if (accountData == null)
		{
			accountData = new AccountData();
		}
		
		if (SaveManager.GetKey<string> (DataKey.KEY_ACCOUNT_DATA) == null)
		{
			SaveAccountData();
		}
		else
		{
			accountData.SetBasicAcountData(SaveManager.GetKey<string> (DataKey.KEY_ACCOUNT_DATA));
			// SpecifyKind marks the parsed times as UTC without converting their values;
			// trainingLastStarted is left with the kind Parse gave it.
			accountData.lastLoginTime = DateTime.SpecifyKind(accountData.lastLoginTime, DateTimeKind.Utc);
			accountData.lastLogoutTime = DateTime.SpecifyKind(accountData.lastLogoutTime, DateTimeKind.Utc);
		}
	}
	
	public void LoadLoginData()
	{
		if (loginData == null)
		{
			loginData = new LoginData();
		}
		
		if (SaveManager.GetKey<string> (DataKey.KEY_LOGIN_DATA) == null)
		{
			SaveLoginData();
		}
		else
		{
			loginData.SetBasicLoginData(SaveManager.GetKey<string> (DataKey.KEY_LOGIN_DATA));
		}
	}
	
	#endregion
	
	/// <summary>
	/// Types 1, 2 and 3 add _value to Offense, Defense and Accuracy. Any other type only logs a
	/// message, but the player data is still saved.
	/// </summary>
	public void UpdatePlayerStat(int _type, int _value)
	{
		switch (_type)
		{
		case 1:
			characterData.Offense += _value;
			break;
		case 2:
			characterData.Defense += _value;
			break;
		case 3:
			characterData.Accuracy += _value;
			break;
		default:
			Debug.Log("Please provide valid _type ...");
			break;
		}
		SavePlayerData();
	}
	
	public void UpdateMultiplayerGameplayData(int _type, int _value)
	{
		switch (_type)
		{
		case 1:
			gameplayData.totalWin += _value;
			characterData.multiplayerWin += _value;
			break;
		case 2:
			gameplayData.totalLose += _value;
			characterData.multiplayerLose += _value;
			break;
		default:
			Debug.Log("Please provide valid _type ...");
			break;
		}
		// Games played are recomputed from wins plus losses rather than counted, then the win rate
		// is derived as a truncated percentage: 2 wins and 1 loss give 3 games and (int)(0.666… ×
		// 100) = 66.
		gameplayData.totalGamePlayed = gameplayData.totalWin + gameplayData.totalLose;
		gameplayData.winRate = (int)((float)gameplayData.totalWin/(float) gameplayData.totalGamePlayed * 100f);
		
		SaveGameplayData();
	}
	
	public void UpdateGameplayPlayerStatData(int _type, int _value)
	{
		switch (_type)
		{
		case 1:
			gameplayData.TotalSeconds += _value;
            // Case 1 accumulates seconds and rebuilds the display string. For example, 3725
            // seconds becomes "01:02:05". TimeSpan.Hours holds only the hours part below a day, so
            // 90000 seconds displays as "01:00:00".
            TimeSpan time = TimeSpan.FromSeconds(gameplayData.TotalSeconds);
            gameplayData.totalPlayedTime = string.Format("{0:00}:{1:00}:{2:00}",time.Hours,time.Minutes, time.Seconds);
			break;
		case 2:
			// Cases 2 and 3 keep the best value seen and ignore smaller ones, while cases 4 and 5
			// add to running totals.
			if (gameplayData.SmashSpeed < _value) { gameplayData.SmashSpeed = _value; }			
			break;
		case 3:
			if (gameplayData.RallyCount < _value) { gameplayData.RallyCount = _value; }
			break;
		case 4:
			gameplayData.NetShot += _value;
			break;
		case 5:
			gameplayData.SmashAttempt += _value;
			break;
		default:
			Debug.Log("Please provide valid _type ...");
			break;
		}
		SaveGameplayData();
	}
	
	//--- Accessor
	public int JSGold
	{
		get { return accountData.jsGold;}
		set 
		{  
			// The range check runs on the new total, not the increment, so any total above 99999
			// leaves the balance unchanged.
			if (value > (maxReloadJSGold))
			{
				Debug.Log ("Invalid JSGold increment amount ...");
				return;
			}
			
			accountData.jsGold = value;
			
			if(accountData.jsGold > maxJSGoldCoin)
			{
				accountData.jsGold = maxJSGoldCoin;
			}
			
			// Negative totals are clamped to zero, so spending more than the balance saves 0
			// instead of being refused.
			if(accountData.jsGold < 0)
			{
				accountData.jsGold = 0;
			}
			if (OnJSGoldValueChanged != null)
			{
				OnJSGoldValueChanged(accountData.jsGold);
			}
			SaveAccountData(); 
		}
	}
	
	public int JSCoin
	{
		get { return accountData.jsCoin;}
		set 
		{
			// Same rules as JSGold: reject totals above maxReloadJSCoin, clamp to between 0 and
			// maxJSGoldCoin, notify, then save.
			if (value > (maxReloadJSCoin)) 
			{
				Debug.Log ("Invalid JSCoin increment amount ...");
				return;
			}
			
			accountData.jsCoin = value;
			
			if(accountData.jsCoin > maxJSGoldCoin)
			{
				accountData.jsCoin = maxJSGoldCoin;
			}
			
			if(accountData.jsCoin < 0)
			{
				accountData.jsCoin = 0;
			}
			if (OnJSCoinValueChanged != null)
			{
				OnJSCoinValueChanged(accountData.jsCoin);
			}
			SaveAccountData(); 
		}
	}
	
	public int Energy
	{
		get { return accountData.energy;}
		set 
		{
			accountData.energy = value;
			// MaxEnergy returns the premium limit, so energy is clamped to the range 0 to 100.
			int maxEnergy = MaxEnergy;
			
			if(accountData.energy > maxEnergy)
			{
				accountData.energy = maxEnergy;
			}
			
			if(accountData.energy < 0)
			{
				accountData.energy = 0;
			}
			if (OnConditionValueChanged != null)
			{
				OnConditionValueChanged(accountData.energy);
			}
			
			// Every energy change also stamps the login and logout times, provided isValidDateTime
			// holds, before the account data is saved.
			accountData.lastLoginTime = currentLoginTime;		
			
			if(isValidDateTime)
			{
				accountData.lastLogoutTime = DateTimeController.GetCurrentTime();
			}
			
			SaveAccountData(); 
		}
	}
	
	public int MaxEnergy
	{
		get { return maxEnergyPremium;}
		private set{}
	}
	
	public bool IsFirstTime
	{
		get{return accountData.isFirstTime;}
		set { accountData.isFirstTime = value; SaveAccountData();}
	}
	
	public bool IsDefaultPlayerData
	{
		get{return accountData.isDefaultPlayerData;}
		set { accountData.isDefaultPlayerData = value; SaveAccountData();}
	}
	
	public bool IsTraining
	{
		get{return accountData.isTraining;}
		set { accountData.isTraining = value; SaveAccountData();}
	}
	
	public int TrainingType
	{
		get {return accountData.trainingType;}
		set { accountData.trainingType = value; SaveAccountData(); }
	}
	
	public TimeSpan RemainingEnergyTime
	{
		get { return accountData.lastEnergyTime; }
		set { accountData.lastEnergyTime = value; SaveAccountData();}
	}
	
	/// <summary>
	/// Changing any of these training properties writes the whole account record at once.
	/// </summary>
	public int RemainingTrainingTime
	{
		get { return accountData.remainingTime; }
		set { accountData.remainingTime = value; SaveAccountData();}
	}
	
	public int TotalTrainingTime
	{
		get { return accountData.totalTime; }
		set { accountData.totalTime = value; SaveAccountData();}
	}
	
	public DateTime TrainingLastStartedTime
	{
		get { return accountData.trainingLastStarted; }
		set { accountData.trainingLastStarted = value; SaveAccountData();}
	}
	
	public bool IsValidDateTime
	{
		get{return isValidDateTime;}
		private set {}
	}
	
	public DateTime GetCurrentLoginTime()
	{
		return currentLoginTime;
	}
	//-----------------------------------------------------
	public void SetUserAccountData(string _username, string _password, bool _autoLogin = true)
	{
		loginData.userName = _username;
		loginData.password = _password;
		loginData.isAutoLogin = _autoLogin;
		
		SaveLoginData();
	}
	
	public void SetLoginStatus(int _loginStatus)
	{
		loginData.loginStatus = _loginStatus;
		SaveLoginData();
	}
	
	public void SetAvailableForReward(bool _reward)
	{
		loginData.isAvailableForReward = _reward;
		SaveLoginData();
	}
	//----------------- Accesor --------------------
	
	public string Username
	{
		get {return loginData.userName;}
		private set {}
	}
	
	public string Password
	{
		get {return loginData.password;}
		private set {}
	}
	
	public bool IsAutoLogin
	{
		get {return loginData.isAutoLogin;}
		private set {}
	}
	
	
	
	public int LoginStatus
	{
		get {return loginData.loginStatus;}
		private set {} 
	}
	
	public bool IsAvailableForReward
	{
		get {return loginData.isAvailableForReward;}
		private set {} 
	}
	//-----------------
	
	
	public int Stamina
	{
		get {return availableStaminaCharge;}
		set 
		{
			availableStaminaCharge = value;
			
			if(availableStaminaCharge > maxStaminaSupershot)
			{
				availableStaminaCharge = maxStaminaSupershot;
			}
			
			if(availableStaminaCharge < 0)
			{
				availableStaminaCharge = 0;
			}
		}
	}
	
	public int Supershot
	{
		get {return availableSupershotCharge;}
		set 
		{
			availableSupershotCharge = value;
			
			if(availableSupershotCharge > maxStaminaSupershot)
			{
				availableSupershotCharge = maxStaminaSupershot;
			}
			
			if(availableSupershotCharge < 0)
			{
				availableSupershotCharge = 0;
			}
		}
	}
	#region Main_Character_Setting
	
	
	//=========================================================
	public void UpdatePlayerEquipmentStat(int _type, int _value)
	{
		switch (_type)
		{
		case 1:
			characterData.AffectedOffense += _value;
			break;
		case 2:
			characterData.AffectedDefense += _value;
			break;
		case 3:
			characterData.AffectedAccuracy += _value;
			break;
		default:
			Debug.Log("Please provide valid _type ...");
			break;
		}
		SavePlayerData();
	}
	
	/// <summary>
	/// Types 1 to 4 store the item ID for the racquet, jersey, pant and shoe slots; the value
	/// replaces the old one rather than adding to it.
	/// </summary>
	public void UpdatePlayerEquipment(int _type, int _value)
	{
		switch (_type)
		{
		case 1:
			characterData.Racquet = _value;
			break;
		case 2:
			characterData.Jersey = _value;
			break;
		case 3:
			characterData.Pant = _value;
			break;
		case 4:
			characterData.Shoe = _value;
			break;
		default:
			Debug.Log("Please provide valid _type ...");
			break;
		}
		SavePlayerData();
	}
	
	
	
	#endregion
	
	#region ShopManager
	#region PurchasedItem
	public void LoadPurchasedItem()
	{
		if (purchasedItemList == null)
		{
			purchasedItemList = new List<int>();
		}
		
		if (SaveManager.GetKey<string> (DataKey.KEY_PURCHASED_ITEM_LIST) == null)
		{
			SavePurchaseItemData();
		}
		else
		{
			// An empty stored string returns before Clear, so the in-memory list keeps what it
			// had. Otherwise the list is rebuilt from the stored IDs, and a non-integer entry
			// makes int.Parse throw.
			if(SaveManager.GetKey<string> (DataKey.KEY_PURCHASED_ITEM_LIST) == string.Empty)
			{
				Debug.Log("PlayerDataManager : Empty item list ...");
				return;
			}
			
			purchasedItemList.Clear();
			
			string[] value = SaveManager.GetKey<string> (DataKey.KEY_PURCHASED_ITEM_LIST).Split('|');
			
			for (int i = 0; i < value.Length; ++ i)
			{
				purchasedItemList.Add(int.Parse(value[i]));
			}
		}
	}

	public void AddPurchasedItemData(int _id)
	{
		if (purchasedItemList.Contains(_id))
		{
			Debug.Log("Duplicate item detected, ignore add ...");
			return;
		}
		
		purchasedItemList.Add (_id);
		
		// Kept in ascending ID order after each add, so the saved string is sorted too.
		purchasedItemList.Sort(
			delegate(int x, int y)
			{
				return x.CompareTo(y);
			}
		);
		
		SavePurchaseItemData();
		
	}
	#endregion
	#region UnlockedCharacter
	public void LoadUnlockedCharacterData()
	{
		if (unlockedCharacterList == null)
		{
			unlockedCharacterList = new List<int>();
		}
		
		if (SaveManager.GetKey<string> (DataKey.KEY_UNLOCKED_CHARACTER_DATA) == null)
		{
			SaveUnlockedCharacterData();
		}
		else
		{
			if(SaveManager.GetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA) == string.Empty)
			{
				return;
			}
			
			string[] data = SaveManager.GetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA).Split('|');
			
			for(int i = 0; i < data.Length; ++i)
			{
                
				// Stored IDs are merged into the current list, skipping duplicates.
				if (!unlockedCharacterList.Contains(int.Parse(data[i])))
				{
					unlockedCharacterList.Add(int.Parse(data[i]));
				}
			}
			
			// Saved again after loading so that SaveUnlockedCharacterData resets the character
			// unlock flags to match the merged list.
			SaveUnlockedCharacterData();
		}
	}

	public void AddUnlockedCharacterData(int _id)
	{
		if (unlockedCharacterList.Contains(_id))
		{
			Debug.Log ("Duplicate character detected, ignore add ...");
			return;
		}
		
		unlockedCharacterList.Add (_id);
		
		// Unlike the purchased list, this list is sorted in descending ID order.
		unlockedCharacterList.Sort(
			delegate(int x, int y)
			{
				return y.CompareTo(x);
			}
		);
		
		SaveUnlockedCharacterData();
		
	}
	

	#endregion
	#endregion
	
	#region SceneManager
	
	public void LoadSceneCountData()
	{
		if (SaveManager.GetKey<string> (DataKey.KEY_SCENE_COUNT_DATA) == null)
		{
			SaveSceneCountData();
		}
		else
		{
			Dictionary<string, int> keyValuePair = new Dictionary<string, int>();
			// Each entry has the form "sceneName,count"; Dictionary.Add throws if a scene name
			// appears twice.
			string[] sceneData = SaveManager.GetKey<string> (DataKey.KEY_SCENE_COUNT_DATA).Split('|');
			string[] splittedData;
				
			for (int i = 0; i < sceneData.Length; ++ i)
			{
				splittedData = sceneData[i].Split(',');
				keyValuePair.Add(splittedData[0], int.Parse(splittedData[1]));
			}
				
			// The rebuilt counts are handed to SceneManager, which SaveSceneCountData later reads
			// back with GetAllSceneCount.
			SceneManager.GetInstance().SetAllSceneCount(keyValuePair);
		}
	}

	#endregion
	
	#region PromotionManager
	
	/// <summary>
	/// Codes are compared ignoring case, so "ABC" and "abc" count as one. The list is only changed
	/// in memory; SaveUsedPromoCodesData writes it.
	/// </summary>
	public void AddUsedPromoCodes(string _code)
	{
		bool isFound = false;
		
		for(int i = 0; i < promoCodeList.Count; ++ i)
		{
			if (String.Equals (promoCodeList[i], _code, StringComparison.OrdinalIgnoreCase)) 
			{
				isFound = true;
				break;
			}
		}
		
		if (!isFound)
		{
			promoCodeList.Add (_code);
		}
	}
	
	public void LoadUsedPromoCodes()
	{
		// Always starts from a new empty list, so any codes added before this call are discarded.
		promoCodeList = new List<string>();
		
		if (SaveManager.GetKey<string> (DataKey.KEY_USED_PROMOCODES_LIST) == null)
		{
			SaveUsedPromoCodesData();
		}
		else
		{
			if(SaveManager.GetKey<string> (DataKey.KEY_USED_PROMOCODES_LIST) == string.Empty)
			{
				return;
			}
			
			string[] value = SaveManager.GetKey<string> (DataKey.KEY_USED_PROMOCODES_LIST).Split('|');
			
			for (int i = 0; i < value.Length; ++ i)
			{
				promoCodeList.Add (value[i]);
			}
		}
	}
	
	#endregion
	
	#region DailyAchievement
	public void LoadDailyAchievements()
	{
		if (dailyAchievementDict == null)
		{
			dailyAchievementDict = new Dictionary<string, string>();
		}
		
		if (SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT) == null)
		{
			SaveDailyAchievementData();
		}
		else
		{
			if(SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT) == string.Empty)
			{
				Debug.Log("PlayerDataManager : Empty daily achievement list ...");
				return;
			}
			
			string[] values = SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT).Split('|');
			string[] splittedValue;
			for (int i = 0; i < values.Length; ++ i)
			{
				// Each entry is split at ',' into key and value, so neither part may itself
				// contain ',' or '|'.
				splittedValue = values[i].Split(',');
				dailyAchievementDict.Add (splittedValue[0], splittedValue[1]);
			}
		}
	}
	
	public void LoadDailyAchievementsDetail()
	{
		// Player should load daily achievement for the first time.
		loadFirstTimeDailyAchievement = true;
		completeDailyAchievement = false;
		dailyAchievementDateTime = DateTimeController.GetCurrentUTCTime();
		
		if (SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL) == null)
		{
			SaveDailyAchievementDetailData();
		}
		else
		{
			if(SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL) == string.Empty)
			{
				Debug.Log("PlayerDataManager : Empty first time daily achievement boolean data...");
				return;
			}
			
			string[] value = SaveManager.GetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL).Split('|');
			
			// Check the first load boolean
			if (value[0].Equals ("True", StringComparison.OrdinalIgnoreCase))
			{
				loadFirstTimeDailyAchievement = true;
			}
			else
			{
				loadFirstTimeDailyAchievement = false;
			}
			
			// Check the daily achievement completion
			if (value[1].Equals ("True", StringComparison.OrdinalIgnoreCase))
			{
				completeDailyAchievement = true;
			}
			else
			{
				completeDailyAchievement = false;
			}
			// The date is parsed with the current culture, matching the DateTime.ToString used in
			// SaveDailyAchievementDetailData.
			dailyAchievementDateTime = DateTime.Parse (value[2]);
		}
	}
	
	#endregion
	
	#region TipsManager
	
	public void LoadTipData()
	{
		if (SaveManager.GetKey<string> (DataKey.KEY_TIPS_DATA) == null)
		{
			SaveTipData();
		}
		else
		{
			string[] value = SaveManager.GetKey<string> (DataKey.KEY_TIPS_DATA).Split('|');
			
			for(int i = 0; i < value.Length; ++ i)
			{
				// Tips are assigned by field position, so a shorter stored string sets only its
				// leading tips, and any field past index 13 is ignored.
				switch(i)
				{
				case 0:
					TipBoxData.Instance.HomeMenu = int.Parse (value[i]);
					break;
				case 1:
					TipBoxData.Instance.PlayMenu = int.Parse (value[i]);
					break;
				case 2:
					TipBoxData.Instance.Setting = int.Parse (value[i]);
					break;
				case 3:
					TipBoxData.Instance.CurrencyShop = int.Parse (value[i]);
					break;
				case 4:
					TipBoxData.Instance.ExhibitionSingle = int.Parse (value[i]);
					break;
				case 5:
					TipBoxData.Instance.ExhibitionDouble = int.Parse (value[i]);
					break;
				case 6:
					TipBoxData.Instance.SelectTournament = int.Parse (value[i]);
					break;
				case 7:
					TipBoxData.Instance.TournamentCompetitors = int.Parse (value[i]);
					break;
				case 8:
					TipBoxData.Instance.MultiplayerLocal = int.Parse (value[i]);
					break;
				case 9:
					TipBoxData.Instance.MultiplayerOnline = int.Parse (value[i]);
					break;
				case 10:
					TipBoxData.Instance.CustoMe = int.Parse (value[i]);
					break;
				case 11:
					TipBoxData.Instance.Training = int.Parse (value[i]);
					break;
				case 12:
					TipBoxData.Instance.OverallStat = int.Parse (value[i]);
					break;
				case 13:
					TipBoxData.Instance.JSShop = int.Parse (value[i]);
					break;
				}
			}
		}
	}
	
	#endregion
	
	#region IAPManager
	
	public void LoadIAPData()
	{
		if (iapData == null)
		{
			iapData = new IAPData();
		}
		
		// An empty stored string is skipped because Split would yield one empty identifier.
		if (SaveManager.GetKey<string> (DataKey.KEY_IAP_DATA) == null)
		{
			SaveIAPData();
		}
		else
		{
			if(SaveManager.GetKey<string> (DataKey.KEY_IAP_DATA) == string.Empty)
			{
				return;
			}
			iapData.SetIAPHistorydData(SaveManager.GetKey<string> (DataKey.KEY_IAP_DATA));
		}
	}
		
	// Check for full game unlock
	public bool FullGameUnlock
	{
		// Full unlock is judged by whether the history contains the product identifier that
		// IAPManager gives for ID 1. Setting false changes nothing.
		get {return iapData.CheckHistory (IAPManager.Instance.GetProductIdentifierById (1));}
		set 
		{
			if (value)
			{
				iapData.AddIAPData (IAPManager.Instance.GetProductIdentifierById (1));
				SaveIAPData();
			}
		}
	}
	#endregion
	
	#region Check_IAP_Product_Is_Bought_Before_App_UPDATE
	
	public bool FullGameVoid
	{
		// A fixed marker string in the purchase history, added and checked in the same way as a
		// product identifier.
		get {return iapData.CheckHistory ("FullGameVoid");}
		set 
		{
			if (value)
			{
				iapData.AddIAPData ("FullGameVoid");
				SaveIAPData();
			}
		}
	}
	
	#endregion
	
	// ==================== Saving Methods =================
	
	public void SavePlayerData()
	{
		// Each Save method writes its key, calls SaveManager.SaveKey, and starts SavingIndication
		// by name, so that coroutine's method name must not change.
		SaveManager.SetKey<string>(DataKey.KEY_PLAYER_DATA, dataController.GetAllData());
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}

	public void SaveGameplayData()
	{
		SaveManager.SetKey<string>(DataKey.KEY_PLAYER_GAME_DATA, gameplayData.GetAllData());
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	
	public void SaveAccountData()
	{
		SaveManager.SetKey<string>(DataKey.KEY_ACCOUNT_DATA, accountData.GetBasicAcountData());
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	
	public void SaveLoginData()
	{
		SaveManager.SetKey<string>(DataKey.KEY_LOGIN_DATA, loginData.GetBasicLoginData());
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	
	//============================ SHOP MANAGER ============================
	#region PurchasedItem
	public void SavePurchaseItemData()
	{
		string data = string.Empty;
		
		// Joins the IDs with '|' and no trailing separator; an empty list saves an empty string,
		// which LoadPurchasedItem treats as "no change".
		for (int i = 0; i < purchasedItemList.Count; ++ i)
		{
			if (i == purchasedItemList.Count - 1)
			{
				data += purchasedItemList[i].ToString();
                break;
			}
            data += purchasedItemList[i].ToString() + "|";
		}
		
		SaveManager.SetKey<string> (DataKey.KEY_PURCHASED_ITEM_LIST, data);
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	#endregion
	
	#region PromotionManager
	public void SaveUsedPromoCodesData()
	{
		string data = string.Empty;
		
		for (int i = 0; i < promoCodeList.Count; ++ i)
		{
			if(i == promoCodeList.Count - 1)
			{
				data += promoCodeList[i];
				break;
			}
			data += promoCodeList[i] + "|";
		}
		
		SaveManager.SetKey<string> (DataKey.KEY_USED_PROMOCODES_LIST, data);
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	#endregion
	
	#region DailyAchievement
	public void SaveDailyAchievementData()
	{
		string data = string.Empty;
		int counter = 0;
		// The entries are written in the dictionary's enumeration order, with '|' between them but
		// not after the last.
		foreach (KeyValuePair<string, string> pair in dailyAchievementDict)
		{
			if (counter == (dailyAchievementDict.Count - 1))
			{
				data += pair.Key + ","  + pair.Value;
				break;
			}
			data += pair.Key + "," + pair.Value + "|";
			++ counter;
		}

		SaveManager.SetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT, data);
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	
	public void SaveDailyAchievementDetailData()
	{
		string data = string.Empty;
		
		// Stored as "firstLoad|complete|date", the order LoadDailyAchievementsDetail reads.
		data = loadFirstTimeDailyAchievement.ToString () + "|" +
			completeDailyAchievement.ToString () + "|" + 
			dailyAchievementDateTime.ToString ();
		
		SaveManager.SetKey<string> (DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL, data);
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	#endregion
	
	#region SceneManager
	public void SaveSceneCountData()
	{
		string data = string.Empty;
		// The counts are copied into a new dictionary before being written out as
		// "sceneName,count" entries.
		Dictionary<string, int> sceneData = new Dictionary<string, int>(SceneManager.GetInstance().GetAllSceneCount());
		List<string> keys = new List<string>(sceneData.Keys);
		for (int i = 0; i < keys.Count; ++ i)
		{
			if(i == keys.Count - 1)
			{
				data += keys[i] + "," + sceneData[keys[i]].ToString();
				break;
			}
			data += keys[i] + "," + sceneData[keys[i]].ToString() + "|";
		}
		
		SaveManager.SetKey<string> (DataKey.KEY_SCENE_COUNT_DATA, data);
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	#endregion
	
	#region TipsManager
	
	public void SaveTipData()
	{
		string data = string.Empty;
		
		// On a first save, with no key stored, every tip counter is reset to zero before being
		// written.
		if (SaveManager.GetKey<string> (DataKey.KEY_TIPS_DATA) == null)
		{
			TipBoxData.Instance.HomeMenu = 0;
			TipBoxData.Instance.PlayMenu = 0;
			TipBoxData.Instance.Setting = 0;
			TipBoxData.Instance.CurrencyShop = 0;
			TipBoxData.Instance.ExhibitionSingle = 0;
			TipBoxData.Instance.ExhibitionDouble = 0;
			TipBoxData.Instance.SelectTournament = 0;
			TipBoxData.Instance.TournamentCompetitors = 0;
			TipBoxData.Instance.MultiplayerLocal = 0;
			TipBoxData.Instance.MultiplayerOnline = 0;
			TipBoxData.Instance.CustoMe = 0;
			TipBoxData.Instance.Training = 0;
			TipBoxData.Instance.OverallStat = 0;
			TipBoxData.Instance.JSShop = 0;
		}
		
		data = TipBoxData.Instance.HomeMenu.ToString () + "|" +
			   TipBoxData.Instance.PlayMenu.ToString () + "|" +
			   TipBoxData.Instance.Setting.ToString () + "|" +
			   TipBoxData.Instance.CurrencyShop.ToString () + "|" +
			   TipBoxData.Instance.ExhibitionSingle.ToString () + "|" +
			   TipBoxData.Instance.ExhibitionDouble.ToString () + "|" +
			   TipBoxData.Instance.SelectTournament.ToString () + "|" +
			   TipBoxData.Instance.TournamentCompetitors.ToString () + "|" +
			   TipBoxData.Instance.MultiplayerLocal.ToString () + "|" +
			   TipBoxData.Instance.MultiplayerOnline.ToString () + "|" +
			   TipBoxData.Instance.CustoMe.ToString () + "|" +
			   TipBoxData.Instance.Training.ToString () + "|" +
			   TipBoxData.Instance.OverallStat.ToString () + "|" +
			   TipBoxData.Instance.JSShop.ToString ();
			   
		// Unlike the other Save methods, this one does not start SavingIndication.
		SaveManager.SetKey<string> (DataKey.KEY_TIPS_DATA, data);
		SaveManager.SaveKey();
	}

	#endregion
	
	#region IAPManager
	
	public void SaveIAPData()
	{
		SaveManager.SetKey<string>(DataKey.KEY_IAP_DATA, iapData.GetIAPHistoryData());
		SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}
	
	#endregion
	
	#region UnlockedCharacter
	
	public void SaveUnlockedCharacterData()
	{
		string data = string.Empty;
		
		// Reset all data
		CharacterDataController dataController = new CharacterDataController();
		dataController.LoadAllCharacterData();
		
		foreach(CharacterData character in dataController.GetCharacterDataList())
		{
			character.IsUnlocked = false;
		}
		
		for (int i = 0; i < unlockedCharacterList.Count; ++ i)
		{
			dataController.LoadCharacterByID(unlockedCharacterList[i]);
			dataController.GetCharacterData().IsUnlocked = true;
			
			if (i == unlockedCharacterList.Count - 1)
			{
				data += unlockedCharacterList[i].ToString();
                break;
			}
            data += unlockedCharacterList[i].ToString() + "|";
		}
		
		// Called after the flags are set and before the ID string is saved.
		dataController.ClearLoadedData();
		
        SaveManager.SetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA, data);
        SaveManager.SaveKey();
        StartCoroutine ("SavingIndication");
	}

	#endregion
	
	#region SavingIndicator
	public IEnumerator SavingIndication()
	{
		// While an indicator is showing, further save requests return immediately, so rapid saves
		// produce one indicator.
		if (isSaving)
		{
			yield break;
		}
		
		// Without an object tagged "UICamera", nothing is displayed and isSaving stays false.
		GameObject uiCamera = GameObject.FindGameObjectWithTag ("UICamera");
		
		if (uiCamera != null)
		{
			isSaving = true;
			// The indicator stays up for a random 0.5 to 2 seconds, however long the save took.
			float displayTime = UnityEngine.Random.Range(0.5f, 2f);
			
			GameObject obj = Resources.Load ("Prefabs/Ui/Share/LoadingIndicator", typeof(GameObject)) as GameObject;
			GameObject indicator = Instantiate(obj) as GameObject;
			Canvas indicatorCanvas = indicator.GetComponent<Canvas>();
			// The prefab's Canvas is tied to the UI camera so that it renders through that camera.
			indicatorCanvas.worldCamera = uiCamera.camera;
			
			yield return new WaitForSeconds(displayTime);
			
			// Free up allocated space
			obj = null;
			
			Destroy(indicator);
			indicatorCanvas = null;
			uiCamera = null;
			isSaving = false;
		}
		else
		{
			yield break;
		}
	}
	#endregion
}
