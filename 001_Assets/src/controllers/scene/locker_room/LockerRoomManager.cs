/*
 * Runs the locker room. On Start it caches panels and scene objects, loads the character data,
 * then picks one of three entry routes from the scene count. Menu buttons start coroutines that
 * move lockerCam along named routes through PathManager, open or close props through PropsManager,
 * and record the active station in currentScene. ReturnToMain and the back button read
 * currentScene to decide what to undo. Camera jumps are placed between a FadeInEffect and a
 * FadeOutEffect from the Fading component on fadeCam.
 */
using UnityEngine;
using System.Collections;

public class LockerRoomManager : MonoBehaviour {

	public GameObject lockerCam, fadeCam, uiCam;

	#region	Default Variables
	/// <summary>
	/// Static, so every instance shares these values; Init fills them and SetupCam applies them.
	/// </summary>
	private static Vector3 defaultCamPos, defaultCamRotation;

	private PathManager pathManagerScript;
	private PropsManager propsManagerScript;

	private Fading fadingScript;
	/// <summary>
	/// Active station: 1 main menu, 2 customization, 3 shop, 4 overall stats, 5 training. It is
	/// read by ReturnToMain and OnBackButtonClick case 5.
	/// </summary>
	private int currentScene;
	#endregion

	// speical scene
	public GameObject cinematic;
	public LockerRoomCinematicManager lockerRoomCinematicManager;

	// bool
	private bool isRunningCinematic;

	// const
	private float waitTime;

	// ui view
	private LockerRoomView lockerRoomView;
	private UIController uiController;
	private TrainingManager trainingManager;	
	private GameShopManager gameShopManager;
	private OverallStatManager overallStatManager;
	public UIAudio uiAudio;

	// idle pose
	public Animator anim;
	/// <summary>
	/// Starts at 0, so the first TriggerIdlePose call fires the pose once Time.time is above 0.
	/// </summary>
	private float nextActionTime;
	private float triggerPeriod;

	// custome change player
	private CustomizationCharacter customizationManager;
	public CharacterData characterData;

	private GameObject characterModel, racquet;

	/// <summary>
	/// Character placement for each station; the position and Euler angles are written to
	/// characterModel when that station is entered.
	/// </summary>
	private Vector3 customizationPos = new Vector3(2.478f, -0.006f, 2.028f), 
	customizationRotation = new Vector3(0f, 304.1792f, 0f);

	private Vector3 trainingPos = new Vector3(2.03f, 0.04f, -2.751f),
	trainingRotation = new Vector3(0f, 348.0287f, 0f);

	private Vector3 gameShopPos = new Vector3(-1.62f, -0.01f, -0.5f),
	gameShopRotation = new Vector3(0f, 108.5633f, 0f);

	/// <summary>
	/// Camera pose used only by DirectEnterCustomization, which places the camera here directly
	/// instead of moving it along a path.
	/// </summary>
	private Vector3 customizationCamPos = new Vector3(0.4973994f, 1.787106f, 2.816527f),
	customizationCamRotation = new Vector3(16.48719f,88.53764f,0.00001246537f);

	void Awake()
	{
		
	}

	#region Main Functions
	void Start()
	{
		// Init must run first because every entry route below uses the view, the fade script and
		// the props it caches.
		Init();
		LoadData();

		// The count for "LockerRoom" selects the entry: 1 goes straight to customization, 2 plays
		// the cinematic, and any other value, 0 included, plays the door-and-path entry.
		switch (SceneManager.instance.GetSceneCount("LockerRoom")) 
		{
			case 1:
				DirectToCustomization();
				break;
			case 2:
				FirstLoad();
				break;
			default:
				SecondLoad();
				break;
		}

		uiAudio.OnCorridor();
	}
   
	void Update()
	{
		// A left click skips the running cinematic. FinishScene clears the flag, so only the first
		// click takes effect.
		if (isRunningCinematic && Input.GetMouseButtonDown(0)) 
		{
			FinishScene();
		}
	}

   /// <summary>
   /// Objects are found by name, so the scene must contain UIController, Customization_Panel,
   /// Training_Panel, GameShop_Panel, OverallStat_Panel, UIAudio and Character_Player. This also
   /// overwrites the uiAudio set in the inspector.
   /// </summary>
   void Init() {
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
      
        lockerRoomView = GetComponent<LockerRoomView>();
        customizationManager = GameObject.Find("Customization_Panel").GetComponent<CustomizationCharacter>();
        trainingManager = GameObject.Find("Training_Panel").GetComponent<TrainingManager>();
        gameShopManager = GameObject.Find("GameShop_Panel").GetComponent<GameShopManager>();
        overallStatManager = GameObject.Find("OverallStat_Panel").GetComponent<OverallStatManager>();
        fadingScript = fadeCam.GetComponent<Fading>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        
        // Delay in seconds that each station coroutine waits before acting.
        waitTime = 0.4f;

        pathManagerScript = PathManager.instance;
        propsManagerScript = PropsManager.instance;

        defaultCamPos = new Vector3(-2.117321f, 2.132584f, 4.026587f);
        defaultCamRotation = new Vector3(15.61877f, 145.2706f, -4.432542E-07f);

        // Subscribes FinishScene to the cinematic's finished event; because Start calls Init once,
        // there is one subscription.
        SetupDelegate();

        characterModel = GameObject.Find("Character_Player");
        /*
           * Disable the OK button and OK button text
           * Because the back button and back text will
           * appear on selected UI panel.
           */
        lockerRoomView.title_OK_btn.gameObject.SetActive(false);
        lockerRoomView.title_OK_btn_txt.gameObject.SetActive(false);

        // The custom character is set up before the menu is disabled. The customization coroutines
        // later rely on it through ActivateCustomization and CheckNameIsEmpty.
        customizationManager.InitCustomeCharacter();
        lockerRoomView.DisableUIMenu();
    }
	
	void LoadData()
	{
		characterData = DataManager.Instance.GetThisCharacterData();
	
	}

	void FirstLoad()
	{
		// The cameras stay off while the cinematic object plays. Update watches the flag for a
		// skip click, and the cinematic's finished event calls FinishScene.
		isRunningCinematic = true;
		StartCoroutine(fadingScript.FadeOutEffect());
		cinematic.SetActive(true);
		
		DisplayCam(false);
	}

	/// <summary>
	/// Turns on the cameras, fades out, then plays the door entry. EnteringRoom puts the camera
	/// back at the default pose at the end.
	/// </summary>
	void SecondLoad()
	{
		cinematic.SetActive(false);

		DisplayCam(true);
		StartCoroutine(fadingScript.FadeOutEffect());
		StartCoroutine("EnteringRoom");
	}

	
	/// <summary>
	/// Skips the tour and enters customization with the OK button shown and the back button hidden.
	/// The player leaves through OK, which only opens its dialog once a name is set.
	/// </summary>
	void DirectToCustomization()
	{
		cinematic.SetActive(false);
		
		DisplayCam(true);
        StartCoroutine(fadingScript.FadeOutEffect());		
		StartCoroutine("DirectEnterCustomization");
		
		lockerRoomView.title_OK_btn.gameObject.SetActive(true);
		lockerRoomView.title_OK_btn_txt.gameObject.SetActive(true);
		
		lockerRoomView.title_back_btn.gameObject.SetActive(false);
		lockerRoomView.title_back_btn_txt.gameObject.SetActive(false);
		lockerRoomView.ActiveUIMenu("CustoMe");
	}
 

	/// <summary>
	/// Puts the camera back at the default pose and marks the main menu as active (1).
	/// </summary>
	void SetupCam()
	{
		lockerCam.transform.position = defaultCamPos;
		lockerCam.transform.eulerAngles = defaultCamRotation;

		currentScene = 1;
	}

	void SetupDelegate()
	{
		lockerRoomCinematicManager.OnSceneFinishedLoading += FinishScene;
	}

	void DisplayCam(bool value)
	{
		lockerCam.SetActive(value);
		uiCam.SetActive(value);
	}


	/// <summary>
	/// Reached either by a click in Update or by the cinematic's finished event.
	/// </summary>
	void FinishScene()
	{
		isRunningCinematic = false;
		StartCoroutine("SkipScene");

		uiAudio.OnCameraPan();
	}

    /// <summary>
    /// Timeline: fade in, wait 0.5 s, turn on the cameras and reset the pose, close curtain and
    /// door, hide the cinematic, fade out, wait 0.5 s, then show the header and main panel.
    /// </summary>
    IEnumerator SkipScene()
    {
        StartCoroutine(fadingScript.FadeInEffect());
        yield return new WaitForSeconds(0.5f);

        DisplayCam(true);
        SetupCam();

        propsManagerScript.CloseRoomCurtain();
        propsManagerScript.CloseLockerDoor();

        cinematic.SetActive(false);
        StartCoroutine(fadingScript.FadeOutEffect());
        yield return new WaitForSeconds(0.5f);

        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowMainPanel(true);
    }

    /// <summary>
    /// The same fade bracket as SkipScene without the prop changes. EnteringRoom yields on it, so
    /// its panels appear only after both 0.5 s waits.
    /// </summary>
    IEnumerator FadeAndSetup()
    {
        StartCoroutine(fadingScript.FadeInEffect());
        yield return new WaitForSeconds(0.5f);

        SetupCam();
        
        StartCoroutine(fadingScript.FadeOutEffect());
        yield return new WaitForSeconds(0.5f);
    }

	#endregion

	#region Enter-Leave Locker Room Coroutine
	/// <summary>
	/// Timeline: the door opens, the camera path starts at 1 s, the door and curtain close at 3 s,
	/// then about 1 s of fade reset. The menus therefore appear near 4 s, with the camera at the
	/// default pose wherever the tween left it.
	/// </summary>
	IEnumerator EnteringRoom()
	{
		propsManagerScript.OpenLockerDoor();

        yield return new WaitForSeconds(1f);
        // The coroutine runs on the PathManager object, so it belongs to that component and not to
        // this one.
        pathManagerScript.StartCoroutine("Entering_Room_New", lockerCam);

        yield return new WaitForSeconds(2f);          
        propsManagerScript.CloseLockerDoor();
        propsManagerScript.CloseRoomCurtain();
        yield return StartCoroutine("FadeAndSetup");
      
        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowMainPanel(true);
	}
  
	
    /// <summary>
    /// After waitTime (0.4 s) the title changes and the 1 s camera path starts. At 1.4 s the
    /// curtain opens, currentScene becomes 2 and the character is posed. At 2.4 s the animator is
    /// fetched and the tip box is shown.
    /// </summary>
    IEnumerator EnteringCustomization()
    {
        yield return new WaitForSeconds(waitTime);
        lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("title_custome");
        pathManagerScript.StartCoroutine("Entering_Customization", lockerCam);

        yield return new WaitForSeconds(1f);
        propsManagerScript.OpenRoomCurtain();
        currentScene = 2;

        lockerRoomView.ShowHeader(true);
        uiController.ActivateUI(true, new string[] { "Customization" });
        // ActivateCustomization is handed the camera only once the UI controller raises its
        // transition-complete event.
        uiController.OnCompleteTransition += () =>
        {
            customizationManager.ActivateCustomization(lockerCam);
        };
        characterModel.transform.position = customizationPos;
        characterModel.transform.eulerAngles = customizationRotation;
        
        yield return new WaitForSeconds(1f);
        LoadCharacterAnimator();
        TipBoxManager.Instance.ShowTipBox(SceneState.CUSTOME);
    }

	

    /// <summary>
    /// Same steps as EnteringCustomization, but with no waitTime and with the camera placed
    /// directly. The character animator loads after 1 s.
    /// </summary>
    IEnumerator DirectEnterCustomization()
    {
        lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("title_custome");
        
        /*
        * DO NOT USE PATH MANAGER AS ITS 
        * FOLLOW THE PATH WAY FROM ORIGINAL 
        * POINT(POSITION).
        */
        lockerCam.transform.position = customizationCamPos;
        lockerCam.transform.eulerAngles = customizationCamRotation;

        propsManagerScript.OpenRoomCurtain();
        currentScene = 2;

        lockerRoomView.ShowHeader(true);
        uiController.ActivateUI(true, new string[] { "Customization" });

        uiController.OnCompleteTransition += () =>
        {
            customizationManager.ActivateCustomization(lockerCam);
        };

        characterModel.transform.position = customizationPos;
        characterModel.transform.eulerAngles = customizationRotation;

        yield return new WaitForSeconds(1f);
        LoadCharacterAnimator();
        TipBoxManager.Instance.ShowTipBox(SceneState.CUSTOME);
    }

    /// <summary>
    /// Hides the UI, waits 0.5 s, then asks SceneManager to load level 9 with a false flag.
    /// </summary>
    IEnumerator EnterTournament()
    {
        lockerRoomView.HideAllUI();
        yield return new WaitForSeconds(0.5f);

        SceneManager.GetInstance().LoadLevel(9, false);
    }

	/// <summary>
	/// currentScene becomes 3 only after waitTime plus 1 s, once the camera path has had its 1 s to
	/// run.
	/// </summary>
	IEnumerator EnteringShop()
	{
        yield return new WaitForSeconds(waitTime);

		lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("title_jsshop");
		pathManagerScript.StartCoroutine("Entering_Shop", lockerCam);

		yield return new WaitForSeconds(1f);
		currentScene = 3;

		characterModel.SetActive(true);
		characterModel.transform.position = gameShopPos;
		characterModel.transform.eulerAngles = gameShopRotation;

		gameShopManager.EnterGameShop();
        TipBoxManager.Instance.ShowTipBox(SceneState.JSSHOP);
	}

	IEnumerator EnteringAchievement()
	{
        yield return new WaitForSeconds(waitTime);

        lockerRoomView.title_Scene_txt.text =  LanguageManager.Instance.GetText("title_overall"); 
        pathManagerScript.StartCoroutine("Entering_Achievement", lockerCam);

		yield return new WaitForSeconds(1f);
		currentScene = 4;

		overallStatManager.EnterOverallStat();
	}

	/// <summary>
	/// Training shows the character without the racquet; ReturnToMain case 5 turns the racquet back
	/// on.
	/// </summary>
	IEnumerator EnteringTraining()
	{
        yield return new WaitForSeconds(waitTime);

        lockerRoomView.title_Scene_txt.text =  LanguageManager.Instance.GetText("title_training");
        pathManagerScript.StartCoroutine("Entering_Training", lockerCam);

		yield return new WaitForSeconds(1f);
		currentScene = 5;

		characterModel.SetActive(true);
		characterModel.transform.position = trainingPos;
		characterModel.transform.eulerAngles = trainingRotation;
		ShowRacquet(false);

		trainingManager.EnterTrainingMode();
        TipBoxManager.Instance.ShowTipBox(SceneState.TRAINING);
    }

	/// <summary>
	/// Undoes the station recorded in currentScene, then after 1 s resets to the main menu. For
	/// customization, both steps depend on a non-empty name.
	/// </summary>
	IEnumerator ReturnToMain()
	{
        yield return new WaitForSeconds(waitTime);
		switch(currentScene)
		{
			//Custome character should be controlled only by back button
			//to avoid data sync bugs.
			case (2):
			// With an empty name nothing is undone: the curtain stays open and the camera stays
			// put.
			if(!customizationManager.CheckNameIsEmpty())
			{
				propsManagerScript.CloseRoomCurtain();

				uiController.ActivateUI(false, new string[] {"Customization"});
				customizationManager.DeactivateCustomization();

				StartCoroutine("ZoomOut");		
				pathManagerScript.StartCoroutine("Returning_From_Customization", lockerCam);
                lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("locker_room"); 
			}
			break;
			case (3):
				gameShopManager.ExitGameShop();
				characterModel.SetActive(false);
				pathManagerScript.StartCoroutine("Returning_From_Shop", lockerCam);
                lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("locker_room"); 
			break;
			case (4):
				pathManagerScript.StartCoroutine("Returning_From_Achievement", lockerCam);
                lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("locker_room"); 
			break;
			case (5):
				ShowRacquet(true);
				characterModel.SetActive(false);
				pathManagerScript.StartCoroutine("Returning_From_Training", lockerCam);
                lockerRoomView.title_Scene_txt.text = LanguageManager.Instance.GetText("locker_room");
			break;
			default:
				Debug.Log("Error in current scene");
			break;
		}

		yield return new WaitForSeconds(1f);
		// With an empty name, currentScene stays 2 and the header and main panel are not shown
		// again. DisableUIMenu still runs.
		if(!customizationManager.CheckNameIsEmpty())
		{
		currentScene = 1;
		lockerRoomView.ShowHeader(true);
		lockerRoomView.ShowMainPanel(true);
		}
		lockerRoomView.DisableUIMenu();
	}

	/// <summary>
	/// Timeline: after waitTime the door opens, training mode ends and the 2 s exit path starts.
	/// The fade begins 0.5 s later, and SceneManager returns to the menu 1 s after that.
	/// </summary>
	IEnumerator ExitLocker()
	{
        yield return new WaitForSeconds(waitTime);

		propsManagerScript.OpenLockerDoor();
		trainingManager.ExitTrainingMode();
		pathManagerScript.StartCoroutine("Exiting_LockerRoom", lockerCam);

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(fadingScript.FadeInEffect());

		yield return new WaitForSeconds(1f);
        SceneManager.GetInstance().BackToMenu();
	}
	#endregion

	#region Start-End Coroutine
	/// <summary>
	/// Sends LeanTween event 4 to its listeners, then waits 2 s with nothing after the wait.
	/// </summary>
	IEnumerator ZoomOut()
	{
		LeanTween.dispatchEvent(4);
		yield return new WaitForSeconds(2f);
	}
	#endregion

	/// <summary>
	/// Looks up Racquet_Player on every call and toggles only its renderer, so the object stays
	/// active.
	/// </summary>
	void ShowRacquet(bool _value)
	{
		racquet = GameObject.Find("Racquet_Player");
		racquet.renderer.enabled = _value;
	}

	//idle pose
	public void LoadCharacterAnimator()
	{
		// Takes the first Animator found in Character_Player or its children. TriggerIdlePose
		// needs this to have run.
		anim = GameObject.Find("Character_Player").GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Fires the pose trigger at random intervals. For example, at Time.time 12 with a roll of 7.3,
	/// the next trigger is allowed after 19.3.
	/// </summary>
	public void TriggerIdlePose()
	{
		if(Time.time > nextActionTime)
		{
			triggerPeriod = Random.Range(5f, 10f);
			nextActionTime = Time.time + triggerPeriod;
			anim.SetTrigger("triggerPose");
		}
	}

	#region UI Button Events
	/// <summary>
	/// Ignored while the view is transitioning. p 1–4 open customization, overall stats, training
	/// and shop. p 5 returns to main from a station, or leaves the locker room when currentScene is
	/// 1.
	/// </summary>
	public void OnBackButtonClick(int p)
	{//p == int identifier of each individual case
         if (lockerRoomView.CheckIsTransiting())
            return;

		switch(p)
		{
			case (1):
			lockerRoomView.ActiveUIMenu("CustoMe");
			StartCoroutine("EnteringCustomization");
			break;
			case (2):
			lockerRoomView.ActiveUIMenu("OverallStat");
			StartCoroutine("EnteringAchievement");
			break;
			case (3):
			lockerRoomView.ActiveUIMenu("Training");
			StartCoroutine("EnteringTraining");
			break;
			case (4):
			lockerRoomView.ActiveUIMenu("GameShop");
			StartCoroutine("EnteringShop");
			break;
			case (5):			
			if(currentScene != 1)
				StartCoroutine("ReturnToMain");
			else
				StartCoroutine("ExitLocker");
			
			break;
			default:
			break;
		}

		uiAudio.OnButtonClicked();
		// With an empty name the UI stays visible, which matches ReturnToMain leaving
		// customization in place.
		if(!customizationManager.CheckNameIsEmpty()){
            lockerRoomView.HideAllUI();
        }
        
	}
	
	/// <summary>
	/// Nothing happens until a name is set. Yes closes the dialog and starts EnterTournament; No
	/// only closes it.
	/// </summary>
	public void OnOKButtonClick()
	{
		if(!customizationManager.CheckNameIsEmpty())
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, LanguageManager.Instance.GetText("mes_lockerroom_1"), 
			LanguageManager.Instance.GetText("yes"), LanguageManager.Instance.GetText("no"), 
			() => OnYesButtonClick_OK(), () => OnNoButtonClick_OK(), true);
		}
	}

	private void OnYesButtonClick_OK()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		StartCoroutine("EnterTournament");
	}

	private void OnNoButtonClick_OK()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
	}
	#endregion
}
