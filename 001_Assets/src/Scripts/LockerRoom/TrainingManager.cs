/*
 * Runs the locker-room stat training loop. The player picks offense, defense or accuracy (types 1,
 * 2, 3) and confirms a cost taken from a stat-based tier table, and a countdown then runs until
 * the stat is updated through DataManager. OnTrainButtonClick sets the tier costs and opens a
 * confirmation box; confirming charges gold and energy, and LoadTrainingWheel starts the timer.
 * Update drives UpdateTimer until FinishTraining, which a paid instant finish can also trigger.
 * Training state lives in PlayerDataManager: Start restores it, minus the real time that passed
 * since it was last stamped, and ExitTrainingMode stamps it again, including on quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrainingManager : MonoBehaviour 
{
	//Declaration
	private LockerRoomView lockerRoomView;
	private LockerRoomManager lockerRoomManager;
	private UIAudio uiAudio;

	private int trainingGoldCost, trainingWaitTime, instantFinishCost;
	/// <summary>
	/// Energy charged per session when the player confirms.
	/// </summary>
	private int trainingEnergyCost = 5;

	private bool isTraining;
	/// <summary>
	/// Type chosen on the board and waiting for confirmation; trainType holds the type actually in
	/// progress, with 0 meaning none.
	/// </summary>
	private int typeOfTraining;

	/// <summary>
	/// Time.time value the countdown is measured from; it is reset whenever remainTrainingTime is
	/// reloaded.
	/// </summary>
	private float startTime;
	/// <summary>
	/// restSeconds is the live countdown, and ExitTrainingMode saves it as the remaining time.
	/// </summary>
	private int restSeconds, currentRoundedRestSeconds, displaySeconds, displayMinutes, displayHours;
	private DateTime trainingLastStartedTime;
	/// <summary>
	/// Velocity state for Mathf.SmoothDamp; it must persist between frames for the fill smoothing
	/// to work.
	/// </summary>
	private float speed;

	/// <summary>
	/// Seconds left as of startTime; totalTrainingTime is the full session length, used for the
	/// wheel's fill ratio.
	/// </summary>
	private int remainTrainingTime;
	private int totalTrainingTime;
	private int trainType;

	private readonly Color32 colorWhite = new Color32(255,255,255,255);
	private readonly Color32 colorGray = new Color32(156, 156, 156, 255);

	private GameObject racquet;

	/// <summary>
	/// Init subscribes these; the No delegate is handed directly to the finish confirmation box.
	/// </summary>
	private Action OnFinishYesButtonClick;
	private Action OnFinishNoButtonClick;

	//Function
	private void Awake()
	{
		Init();
	}
	
	private void Start () 
	{
		RetrieveTrainingData();
	}
	
	private void Update () 
	{
		if(isTraining) UpdateTimer();

        if (lockerRoomManager.anim != null)
        {
            // While any training panel is shown, the animator receives the current type every
            // frame, and type 0 also retriggers the idle pose.
            if (lockerRoomView.CheckIfActiveUI("Training Wheel") ||
                lockerRoomView.CheckIfActiveUI("Training Board") ||
                lockerRoomView.CheckIfActiveUI("Training Popup"))
            {
                lockerRoomManager.anim.SetInteger("trainType", trainType);

                if (trainType == 0)
                    lockerRoomManager.TriggerIdlePose();
            }
        }
	}
	
	//====================================================================
	// USER METHOD
	//====================================================================
	private void Init()
	{
		lockerRoomView = GameObject.Find("LockerRoomController").GetComponent<LockerRoomView>();
		lockerRoomManager = GameObject.Find("LockerRoomController").GetComponent<LockerRoomManager>();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
		
	
		OnFinishYesButtonClick += OnFinishYesClick;
		OnFinishNoButtonClick += OnFinishNoClick;
	}
	
	private void OnApplicationQuit()
	{
		ExitTrainingMode();
	}
	
	
	private void RetrieveTrainingData()
	{
		// The catch-up runs before the fields are copied, so a session that finished while away is
		// already cleared (IsTraining false, type 0) when read.
		if(PlayerDataManager.Instance.IsTraining)
			UpdateTrainingTimeFromData();
		
		isTraining = PlayerDataManager.Instance.IsTraining;
		trainType = PlayerDataManager.Instance.TrainingType;
		remainTrainingTime = PlayerDataManager.Instance.RemainingTrainingTime;
		totalTrainingTime = PlayerDataManager.Instance.TotalTrainingTime;
		// Restarts the countdown base, since remainTrainingTime already accounts for the time
		// away.
		startTime = Time.time;

		UpdateTrainingWheelHeader();
	}
	
	private void UpdateTrainingWheelHeader()
	{
		// Also sets instantFinishCost from the trained stat's tier; type 0 leaves both the header
		// and the cost unchanged.
		switch(trainType)
		{
		case 1:
			lockerRoomView.indication_header_txt.text = "Offense Training";
			instantFinishCost = GetTrainingInstantFinishCost(lockerRoomManager.characterData.Offense);
			break;
		case 2:
			lockerRoomView.indication_header_txt.text = "Defense Training";
			instantFinishCost = GetTrainingInstantFinishCost(lockerRoomManager.characterData.Defense);
			break;
		case 3:
			lockerRoomView.indication_header_txt.text = "Accuracy Training";
			instantFinishCost = GetTrainingInstantFinishCost(lockerRoomManager.characterData.Accuracy);
			break;
		default:
			break;
		}
	}

		
	private void UpdateTrainingTimeFromData()
	{
		//calculate time passed and append to data..
		double seconds = (DateTimeController.GetCurrentTime() - PlayerDataManager.Instance.TrainingLastStartedTime).TotalSeconds;
		// Elapsed time counts from the last stamp, which ExitTrainingMode rewrites together with
		// the remaining time. For example, 600 s remaining and 700 s away gives -100, and training
		// finishes at once without a popup; a result of exactly 0 is left for UpdateTimer to
		// finish.
		PlayerDataManager.Instance.RemainingTrainingTime -= (int)seconds;
		
		if(PlayerDataManager.Instance.RemainingTrainingTime < 0)
			FinishTraining(false);	
	}
	
	private void UpdateTimer()
	{
		// If remainTrainingTime is negative, restSeconds is not updated and keeps its last value.
		float currentTimerCount = Time.time - startTime;
		
		if(remainTrainingTime >= 0)
		{
			restSeconds = remainTrainingTime - (int)currentTimerCount;
		}
		
		// For example, 3725 seconds gives 3725 % 60 = 5 s, (3725 / 60) % 60 = 2 min and 3725 /
		// 3600 = 1 h, shown as 01:02:05.
		currentRoundedRestSeconds = Mathf.CeilToInt(restSeconds);
		displaySeconds = currentRoundedRestSeconds % 60;
		displayMinutes = (currentRoundedRestSeconds / 60) % 60;
		displayHours = currentRoundedRestSeconds / 3600;
		lockerRoomView.indication_sub_txt.text = string.Format("{0:00}:{1:00}:{2:00}", displayHours, displayMinutes, displaySeconds); 

		
		// The wheel fill eases toward the elapsed fraction; with 1200 total and 300 left, the
		// target is 0.75.
		if(lockerRoomView.CheckIfActiveUI("Training Wheel"))
			lockerRoomView.timer_img.fillAmount = Mathf.SmoothDamp(lockerRoomView.timer_img.fillAmount, 1 - ((float)currentRoundedRestSeconds / (float)totalTrainingTime), ref speed, 0.3f);

		// Completion waits for -1, about one second after 00:00:00 shows, because restSeconds uses
		// truncated elapsed time.
		if(currentRoundedRestSeconds <= -1)
		{
			FinishTraining();
		}
	}
	
	
	#region Training Finish
	
	private void FinishTraining(bool _popUI = true)
	{

		// This must run first: it reads TrainingType from PlayerDataManager, which the lines below
		// reset to 0.
		UpdateCharacterStat();
		
		isTraining = false;
		trainType = 0;
		PlayerDataManager.Instance.IsTraining = isTraining;
		PlayerDataManager.Instance.TrainingType = trainType;
		PlayerDataManager.Instance.RemainingTrainingTime = 0;
		PlayerDataManager.Instance.TotalTrainingTime = 0;
		// The load-time catch-up passes false, since the training panels may not be shown then.
		if(_popUI)
			StartCoroutine("PopUpTrainingComplete");
		
		currentRoundedRestSeconds = 0;
	}
	
	
	private IEnumerator PopUpTrainingComplete()
	{
		// After the delay the wheel fill is reset, but the board swap only happens if the wheel is
		// still visible.
		yield return new WaitForSeconds(0.3f);
		//set the back button to training board..
		lockerRoomView.timer_img.fillAmount = 0;
		if(lockerRoomView.CheckIfActiveUI("Training Wheel"))
		{
			lockerRoomView.ShowTrainingWheel(false);
			lockerRoomView.ShowTrainingBoard(true);
			EnableTrainButtons(true);
		}
	}
	
	private void ExitWheel()
	{
		lockerRoomView.ShowTrainingWheel(false);
		lockerRoomView.ShowTrainingBoard(true);
		EnableTrainButtons(true);
	}
	
	private IEnumerator LoadCharacterStat()
	{
		// Cost labels come from the tier table. The meters are then stopped and zeroed, and after
		// 0.5 s one StartStatChanges coroutine per stat starts, all three running together.
		lockerRoomView.SetTrainingBoardText();
		
		lockerRoomView.offense_coin_txt.text = "x" + GetTrainingGoldCost(lockerRoomManager.characterData.Offense).ToString();
		lockerRoomView.defense_coin_txt.text = "x" + GetTrainingGoldCost(lockerRoomManager.characterData.Defense).ToString();
		lockerRoomView.accuracy_coin_txt.text = "x" + GetTrainingGoldCost(lockerRoomManager.characterData.Accuracy).ToString();
		
		MeterController.OnStopStatChange();
		
		lockerRoomView.offense_value_img.fillAmount = 0;
		lockerRoomView.defense_value_img.fillAmount = 0;
		lockerRoomView.accuracy_value_img.fillAmount = 0;
		lockerRoomView.offense_value_txt.text = "0 / 100";
		lockerRoomView.defense_value_txt.text = "0 / 100";
		lockerRoomView.accuracy_value_txt.text = "0 / 100";	
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.offense_value_img, 
		                                                lockerRoomView.offense_value_txt, 
		                                                lockerRoomManager.characterData.Offense,
		                                                0, 100));
		
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.defense_value_img, 
		                                                lockerRoomView.defense_value_txt, 
		                                                lockerRoomManager.characterData.Defense,
		                                                0, 100));
		
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.accuracy_value_img, 
		                                                lockerRoomView.accuracy_value_txt, 
		                                                lockerRoomManager.characterData.Accuracy,
		                                                0, 100));
	}
	
	#endregion
	
	
	#region Popup Box
	
	private void PopUpNotificationBox(int type)
	{
		string trainingTypeString = String.Empty;
		// An unknown type only logs; the box still opens, with an empty type word.
		switch(type)
		{
		case 1:
			trainingTypeString = "offense"; 
			break;
		case 2:
			trainingTypeString = "defense";
			break;
		case 3:
			trainingTypeString = "accuracy";
			break;
		default:
			Debug.Log( "invalid notification popup type" );
			break;
		
		}
		
		// The message is built from three localized fragments around the gold cost and the type
		// word; Yes and No route to OnConfirmationPopupButtonClick with 1 and 2.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, 
		                                                      LanguageManager.Instance.GetText("mes_training_1") + " "  
		                                                      + trainingGoldCost.ToString() + " " + LanguageManager.Instance.GetText("mes_training_2") 
		                                                      + " " + trainingTypeString + " " + LanguageManager.Instance.GetText("mes_training_3"), 
		                                                      LanguageManager.Instance.GetText("yes"), LanguageManager.Instance.GetText("no"), 
		                                                      () => {OnConfirmationPopupButtonClick(1);}, 
		                                                      () => {OnConfirmationPopupButtonClick(2);}, 
		                                                      true);
		// Stored after the box opens; LoadTrainingWheel copies it into trainType when the player
		// confirms.
		typeOfTraining = type;
	}

		
	private void EnableTrainButtons(bool _value)
	{
		lockerRoomView.offense_train_btn.interactable = _value;
		lockerRoomView.defense_train_btn.interactable = _value;
		lockerRoomView.accuracy_train_btn.interactable = _value;
		
		if(_value)
		{
			lockerRoomView.offense_train_txt.color = colorWhite;
			lockerRoomView.defense_train_txt.color = colorWhite;
			lockerRoomView.accuracy_train_txt.color = colorWhite;
		}
		else
		{
			lockerRoomView.offense_train_txt.color = colorGray;
			lockerRoomView.defense_train_txt.color = colorGray;
			lockerRoomView.accuracy_train_txt.color = colorGray;
		}
		
		// A stat at exactly 100 stays disabled and grayed whatever _value asks.
		if(lockerRoomManager.characterData.Offense == 100)
		{
			lockerRoomView.offense_train_btn.interactable = false;
			lockerRoomView.offense_train_txt.color = colorGray;
		}
		
		if(lockerRoomManager.characterData.Defense == 100)
		{
			lockerRoomView.defense_train_btn.interactable = false;
			lockerRoomView.defense_train_txt.color = colorGray;
		}
		
		if(lockerRoomManager.characterData.Accuracy == 100)
		{
			lockerRoomView.accuracy_train_btn.interactable = false;
			lockerRoomView.accuracy_train_txt.color = colorGray;
		}

		// Button animations follow the final interactable state, including the stat-100 override.
		lockerRoomView.offense_train_btn_anim.enabled= lockerRoomView.offense_train_btn.interactable;
		lockerRoomView.defense_train_btn_anim.enabled= lockerRoomView.defense_train_btn.interactable;
		lockerRoomView.accuracy_train_btn_anim.enabled = lockerRoomView.accuracy_train_btn.interactable;
	}
	
	#endregion
	
	
	
	#region Training Wheel
	
	private void LoadTrainingWheel()
	{
		lockerRoomView.ShowTrainingWheel(true);
		
		// Persisting the flag, type and start stamp right away lets Start resume the session after
		// a restart.
		isTraining = true;
		trainType = typeOfTraining;
		trainingLastStartedTime = DateTimeController.GetCurrentTime();
		
		PlayerDataManager.Instance.IsTraining = isTraining;
		PlayerDataManager.Instance.TrainingType = trainType;
		PlayerDataManager.Instance.TrainingLastStartedTime = trainingLastStartedTime;
		
		UpdateTrainingWheelHeader();
		
		// trainingWaitTime was set by GetTrainingData on the train button click, so remaining and
		// total both start at the tier length, e.g. 900 s for a stat from 40 to 69.
		remainTrainingTime = trainingWaitTime;
		totalTrainingTime = trainingWaitTime;
		
		PlayerDataManager.Instance.RemainingTrainingTime = remainTrainingTime;
		PlayerDataManager.Instance.TotalTrainingTime = totalTrainingTime;
		
		// Rebases the countdown so elapsed time starts at zero.
		startTime = Time.time;
	}

	private void UpdateCharacterStat()
	{
		// Reads the persisted type, not trainType, because on the load path FinishTraining runs
		// before trainType has been copied in.
		typeOfTraining = PlayerDataManager.Instance.TrainingType;
		DataManager.Instance.UpdatePlayerStat(typeOfTraining, 1);
		StartCoroutine("LoadCharacterStat");

		typeOfTraining = 0;
	}
	
	#endregion
	

	/// <summary>
	/// Tiers are below 40, 40–69, 70–79, 80–89 and 90–99; e.g. stat 75 gives 60 gold, 1200 s (20
	/// minutes) and a 55 gold instant finish. At 100 or above no branch matches, and the three
	/// fields keep their previous values.
	/// </summary>
	private void GetTrainingData(int stat)
	{
		//choose training cost based on stat
		if(stat < 40)
		{
			trainingGoldCost = 20;
			trainingWaitTime = 600;
			instantFinishCost = 15;
		}
		else if(stat >= 40 && stat < 70)
		{
			trainingGoldCost = 40;
			trainingWaitTime = 900;
			instantFinishCost = 35;
		}
		else if(stat >= 70 && stat < 80)
		{
			trainingGoldCost = 60;
			trainingWaitTime = 1200;
			instantFinishCost = 55;
		}
		else if(stat >= 80 && stat < 90)
		{
			trainingGoldCost = 80;
			trainingWaitTime = 1500;
			instantFinishCost = 75;
		}
		else if(stat >= 90 && stat < 100)
		{
			trainingGoldCost = 100;
			trainingWaitTime = 1800;
			instantFinishCost = 80;
		}
	}

	/// <summary>
	/// Uses the same gold tiers as GetTrainingData but returns 0 at 100 or above; it feeds the
	/// board's cost labels.
	/// </summary>
	private int GetTrainingGoldCost(int stat)
	{
		int gold;
		
		//choose training cost based on stat
		if(stat < 40)
		{
			gold = 20;

		}
		else if(stat >= 40 && stat < 70)
		{
			gold = 40;

		}
		else if(stat >= 70 && stat < 80)
		{
			gold = 60; 
			
		}
		else if(stat >= 80 && stat < 90)
		{
			gold = 80; 
			
		}
		else if(stat >= 90 && stat < 100)
		{
			gold = 100;
			
		}
		else
		{
			gold = 0;
		}

		return gold;
	}

	/// <summary>
	/// Uses the same instant-finish tiers as GetTrainingData, with 0 at 100 or above;
	/// UpdateTrainingWheelHeader uses it.
	/// </summary>
	private int GetTrainingInstantFinishCost(int stat)
	{
		int gold;
		
		//choose training cost based on stat
		if(stat < 40)
		{
			gold = 15; 
			
		}
		else if(stat >= 40 && stat < 70)
		{
			gold = 35; 
			
		}
		else if(stat >= 70 && stat < 80)
		{
			gold = 55; 
			
		}
		else if(stat >= 80 && stat < 90)
		{
			gold = 75; 
			
		}
		else if(stat >= 90 && stat < 100)
		{
			gold = 80; 
			
		}
		else
		{
			gold = 0;
		}

		return gold;
	}

	
	
	#region Click
	
	public void OnTrainButtonClick(int type)
	{
		switch(type)
		{
		case 1:
			GetTrainingData(lockerRoomManager.characterData.Offense);
			uiAudio.OnButtonClicked();
			break;
		case 2:
			GetTrainingData(lockerRoomManager.characterData.Defense);
			uiAudio.OnButtonClicked();
			break;
		case 3:
			GetTrainingData(lockerRoomManager.characterData.Accuracy);
			uiAudio.OnButtonClicked();
			break;
		default:
			Debug.Log("Invalid type in button click");
			break;
		
		
		}
		
		// The box opens and the buttons lock even for an invalid type; the popup's No or a failed
		// charge unlocks them.
		PopUpNotificationBox(type);
		EnableTrainButtons(false);
	}
	
	public void OnConfirmationPopupButtonClick(int type)
	{
		switch(type)
		{
		case 1:
			// && short-circuits, so gold is taken only when energy is at least trainingEnergyCost,
			// and a failed gold charge aborts here. When energy is short, no gold is taken and
			// MinusEnergy below decides.
			if(PlayerDataManager.Instance.Energy >= trainingEnergyCost && !CurrencySystemController.Instance.CurrencySystemManager().RemoveJSGold(trainingGoldCost, string.Empty, false, true))
			{
				EnableTrainButtons(true);
				
				uiAudio.OnButtonClicked();
				return;
			}

			if(!CurrencySystemController.Instance.CurrencySystemManager().MinusEnergy(trainingEnergyCost))
			{
				EnableTrainButtons(true);

				uiAudio.OnButtonClicked();
				return;
			}
			
			// The board is hidden and the wheel started only after both charges succeed;
			// LogTrainingEvent comes after LoadTrainingWheel because it reads trainType.
			lockerRoomView.ShowTrainingBoard(false);
			LoadTrainingWheel();
			
			LogTrainingEvent();
			break;
		
		case 2:
			AlertMessageController.Instance.DestroyMessageBox(true);
			EnableTrainButtons(true);
			break;
		default:
			break;
		}
	}
	
	public void OnFinishButtonClick()
	{
		uiAudio.OnButtonClicked();
		
		// Yes goes through OnFinishYesClick, and No goes through the delegate wired in Init.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, 
		                                                      LanguageManager.Instance.GetText("mes_gameshop_1") + " " + instantFinishCost.ToString() 
		                                                      + " " + LanguageManager.Instance.GetText("mes_training_4"), 
		                                                      LanguageManager.Instance.GetText("yes"), LanguageManager.Instance.GetText("no"), 
		                                                      () => {OnFinishYesClick();}, 
		                                                      OnFinishNoButtonClick, 
		                                                      true);
	}
	
	private void OnFinishYesClick()
	{
		// A failed gold charge leaves training running; a success finishes it at once, with the
		// completion popup.
		if(!CurrencySystemController.Instance.CurrencySystemManager().RemoveJSGold(instantFinishCost, 
		                                                                           "Training completed!", 
		                                                                           true, 
		                                                                           true))
			return;
		else
		{
			FinishTraining();	
		}
	}
	
	private void OnFinishNoClick()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
	}

	#endregion
	
	
	#region Enter / Exit Training Mode
	
	public void EnterTrainingMode()
	{
		lockerRoomView.ShowHeader(true);
		
		lockerRoomManager.LoadCharacterAnimator();

		// Shows the board with enabled buttons when idle, otherwise the wheel; either way the stat
		// meters reload.
		if(!isTraining)
		{
			lockerRoomView.ShowTrainingBoard(true);
			EnableTrainButtons(true);
		}
		else
		{
			lockerRoomView.ShowTrainingWheel(true);
			lockerRoomView.ShowTrainingBoard(false);
		}
		
		StartCoroutine("LoadCharacterStat");
	}
	
	/// <summary>
	/// Also runs on quit; saving the live countdown and restamping the time makes the next Start
	/// subtract only the time since this exit.
	/// </summary>
	public void ExitTrainingMode()
	{
		//store data
		PlayerDataManager.Instance.RemainingTrainingTime = restSeconds;
		PlayerDataManager.Instance.TrainingLastStartedTime = DateTimeController.GetCurrentTime();
	}
	
	#endregion
	
	#region Analytics
	
	public void LogTrainingEvent()
	{
		Dictionary<string, string> flurryLoggingParams = new Dictionary<string, string>();
		
		// Only types 1–3 log anything, each as one training event with a single "Training Type"
		// parameter.
		if(trainType == 1)
		{
			flurryLoggingParams.Add("Training Type", "Offense");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Training.ToString(), flurryLoggingParams, false);
		}
		else if(trainType == 2)
		{
			flurryLoggingParams.Add("Training Type", "Defense");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Training.ToString(), flurryLoggingParams, false);
		}
		else if(trainType == 3)
		{
			flurryLoggingParams.Add("Training Type", "Accuracy");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Training.ToString(), flurryLoggingParams, false);
		}
	}
	
	#endregion
}
