/*
 * Runs the store pop-ups for gold, energy and the full game through a lazily created singleton.
 * Gold products are fetched from IAPManager first, and RequestProductComplete builds the gold
 * canvas from that list. Energy is bought with gold locally, so its canvas opens without a store
 * request. Buying the full game requests the product list, then calls Purchase(1), and reports
 * back through OnPurchaseFullGameCompleted or OnPurchaseFullGameFailure. canvasIsActive keeps a
 * second canvas from opening until the first is destroyed or its request fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class InAppPurchaseManager : MonoBehaviour 
{
	static InAppPurchaseManager instance;
	UIAudio uiAudio;
	
	GameObject IAPcanvasEnergy;
	GameObject IAPcanvasGold;

	/// <summary>
	/// Static, so the spawned canvas and the controller below are shared by every instance;
	/// DestroyBox and DestroyIAPCanvas act on them.
	/// </summary>
	static GameObject tempIAPCanvas;
	static UIController uiController;
	TempUISystem tempUI;

	System.Action completeTransitionAction;
	
	/// <summary>
	/// Product list from the latest successful request; GetProductById searches it, so the gold
	/// canvas can be built only after RequestProductComplete has stored it.
	/// </summary>
	List<IAPProduct> tempIAPProductList;

	/// <summary>
	/// Guards both Init methods against opening a second canvas; reset by DestroyIAPCanvas, by a
	/// failed product request and when there is no connection.
	/// </summary>
	bool canvasIsActive = false;

	#region UI
	//UI Gold Text
	Text gold_title_txt;
	Text gold_subtext_txt;
	Text gold_amount_1_txt;
	Text gold_amount_2_txt;
	Text gold_amount_3_txt;
	Text price_cost_for_gold_1_txt;
	Text price_cost_for_gold_2_txt;
	Text price_cost_for_gold_3_txt;
	
	//UI Gold Button
	Button gold_1_btn;
	Button	gold_2_btn;
	Button gold_3_btn;
	Button gold_done_btn;

	//UI Energy Text
	Text energy_title_txt;
	Text energy_subtext_txt;

	//UI Energy Button
	Button energy_1_btn;
	Button energy_2_btn;
	Button energy_3_btn;
	Button energy_done_btn;
	#endregion
	
	/// <summary>
	/// Set by OnPurchaseEnergyButtonClick and read when the player confirms, so the confirmation
	/// spends the amounts of the button last clicked.
	/// </summary>
	int goldCost;
	int energy;

	public System.Action OnPurchaseFullGameCompleted;
	public System.Action OnPurchaseFullGameFailure;

	/// <summary>
	/// While true, the requesting box stays up as the progress display, Purchase skips its own
	/// progress box, and failures fire OnPurchaseFullGameFailure.
	/// </summary>
	bool isPurchasingFullGame = false;
	/// <summary>
	/// Set when the full game is bought; the OK button of the success dialog then calls
	/// ScheduleToEnterLockerRoom, which fires OnPurchaseFullGameCompleted.
	/// </summary>
	bool isEnteringLockerRoom = false;
	/// <summary>
	/// Tells RequestProductComplete to build the gold canvas once products arrive; it is cleared
	/// after that.
	/// </summary>
	bool isAccessingGoldPurchase = false;
	#region Singleton
	public static InAppPurchaseManager Instance
	{
		get
		{
			// Creates a GameObject carrying this component on first access; AddComponent runs
			// Awake at once, so a GameObject named UIAudio must already exist then.
			if (instance == null) 
			{
				GameObject iapmanager = new GameObject("~InAppPurchaseManager");
				iapmanager.AddComponent<InAppPurchaseManager>();
				instance = iapmanager.GetComponent<InAppPurchaseManager>();	
			}
			return InAppPurchaseManager.instance;
		}
		private set{ }
	}
	#endregion
	
	void Awake()
	{
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
	}
	#region Canvas
	public void InitIAPCanvas_Energy()
	{
		// Returns without doing anything while another canvas is open.
		if (canvasIsActive == true)
		    return;
		    
		canvasIsActive = true;

		// Energy needs no store data, so this canvas is built at once.
		IAPcanvasEnergy = Resources.Load<GameObject>("Prefabs/InAppPurchase/IAPCanvas_Energy");
		InitCanvas(IAPcanvasEnergy);
		InitEnergyCanvasContent();
	}
	public void InitIAPCanvas_Gold() 
	{
		if (canvasIsActive == true)
		    return;
		    
		canvasIsActive = true;

		IAPcanvasGold = Resources.Load<GameObject>("Prefabs/InAppPurchase/IAPCanvas_Gold");

		// The gold canvas needs store prices, so it is built only after the request reports back;
		// offline, the guard is reset so the player can try again.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			isAccessingGoldPurchase = true;
			RequestProductList(IAPType.Gold);
		}
		else
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("no_internet_description"),
				                                                    LanguageManager.Instance.GetText("ok"),
				                                                    string.Empty, 
				                                                    ()=>
			                                                		{
				                                                        AlertMessageController.Instance.DestroyMessageBox(true);
				                                                        return;
			                                                        });
			AlertMessageController.Instance.ModifyMessageBox(true,false, false);

			Debug.Log("No connection detected");
		    
		    canvasIsActive = false;
		}
	}
	
	void InitCanvas(GameObject _prefab)
	{
		uiAudio.OnMessageBoxSpawn();
		tempIAPCanvas = Instantiate(_prefab) as GameObject;
		// Needs an object tagged UICamera that has a camera.
		tempIAPCanvas.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UICamera").camera;
		
		ActivateTransition(tempIAPCanvas.GetComponentInChildren<UISystem>());
	}

	#endregion
	#region Init Comp
	void InitEnergyCanvasContent()
	{
		// These paths must match the hierarchy of the energy prefab that InitCanvas has just
		// spawned into the scene.
		energy_title_txt = GameObject.Find("IAPBox_Energy/IAPBackground/Title_Txt").GetComponent<Text>();
		energy_subtext_txt = GameObject.Find("IAPBox_Energy/IAPBackground/SubText_Txt").GetComponent<Text>();

		energy_1_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_1").GetComponent<Button>();
		energy_2_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_2").GetComponent<Button>();
		energy_3_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Item_Btn_3").GetComponent<Button>();

		energy_done_btn = GameObject.Find("IAPBox_Energy/IAPBackground/Done_Button").GetComponent<Button>();
		
		// Buttons 1 to 3 map to the three price tiers in OnPurchaseEnergyButtonClick.
		energy_1_btn.onClick.AddListener(()=>{ OnPurchaseEnergyButtonClick(1);});
		energy_2_btn.onClick.AddListener(()=>{ OnPurchaseEnergyButtonClick(2);});
		energy_3_btn.onClick.AddListener(()=>{ OnPurchaseEnergyButtonClick(3);});
		energy_done_btn.onClick.AddListener(()=>{ OnDoneButtonClick(); });

		energy_title_txt.text = LanguageManager.Instance.GetText( "condition_title_description" );
		energy_subtext_txt.text = LanguageManager.Instance.GetText( "buy_condition_description" );
	}

	void InvokeInitGoldCanvas()
	{
		InitCanvas(IAPcanvasGold);
		InitGoldCanvasContent();
	}

	void InitGoldCanvasContent()
	{
		gold_title_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Title_Txt").GetComponent<Text>();
		gold_subtext_txt = GameObject.Find("IAPBox_Gold/IAPBackground/SubText_Txt").GetComponent<Text>();
		gold_amount_1_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1/Amount_Txt").GetComponent<Text>();
		gold_amount_2_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2/Amount_Txt").GetComponent<Text>();
		gold_amount_3_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3/Amount_Txt").GetComponent<Text>();

		price_cost_for_gold_1_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1/Cost_Txt").GetComponent<Text>();
		price_cost_for_gold_2_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2/Cost_Txt").GetComponent<Text>();
		price_cost_for_gold_3_txt = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3/Cost_Txt").GetComponent<Text>();

		// Identifiers 2, 3 and 4 are the ids Purchase uses for the gold buttons; each must be in
		// tempIAPProductList, since a missing one comes back null before its description is read.
		IAPProduct gold_1 = GetProductById( IAPManager.Instance.GetProductIdentifierById(2));
		IAPProduct gold_2 = GetProductById( IAPManager.Instance.GetProductIdentifierById(3));
		IAPProduct gold_3 = GetProductById( IAPManager.Instance.GetProductIdentifierById(4));

		gold_amount_1_txt.text = gold_1.description;
		gold_amount_2_txt.text = gold_2.description;
		gold_amount_3_txt.text = gold_3.description;

		price_cost_for_gold_1_txt.text = gold_1.price;
		price_cost_for_gold_2_txt.text = gold_2.price;
		price_cost_for_gold_3_txt.text = gold_3.price;
		
		gold_1_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_1").GetComponent<Button>();
		gold_2_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_2").GetComponent<Button>();
		gold_3_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Item_Btn_3").GetComponent<Button>();
		
		gold_done_btn = GameObject.Find("IAPBox_Gold/IAPBackground/Done_Button").GetComponent<Button>();
		
		gold_1_btn.onClick.AddListener(()=>{ OnPurchaseGoldButtonClick(1); });
		gold_2_btn.onClick.AddListener(()=>{ OnPurchaseGoldButtonClick(2); });
		gold_3_btn.onClick.AddListener(()=>{ OnPurchaseGoldButtonClick(3); });
		gold_done_btn.onClick.AddListener(()=>{ OnDoneButtonClick(); });

		gold_title_txt.text = LanguageManager.Instance.GetText( "gold_title_description" );
		gold_subtext_txt.text = LanguageManager.Instance.GetText( "buy_jsgold_description" );
	}

	/// <summary>
	/// Linear search over the fetched list; the last matching entry wins, and null comes back when
	/// none matches.
	/// </summary>
	IAPProduct GetProductById(string _id)
	{
		IAPProduct product = null;
		for (int i = 0; i < tempIAPProductList.Count; i++) 
		{
			if( tempIAPProductList[i].productID == _id )
				product = tempIAPProductList[i];
		}
		return product;
	}

	void ActivateTransition(UISystem s)
	{
		// The name IAPBox registered here is the one DestroyBox later deactivates.
		uiController = GameObject.Find("IAP_UIController").GetComponent<UIController>();
		tempUI = new TempUISystem("IAPBox", s, TransitionType.POP, LeanTweenType.easeOutQuad);
		tempUI.SetPop(PopDirection.CENTER);
		tempUI.SetSpeed((int)TransitionSpeedType.DEFAULT);
		uiController.AddUISystem(tempUI);
		uiController.ActivateUI(true,"IAPBox");
	}
	void ScheduleToEnterLockerRoom()
	{
		// Does nothing unless a full-game purchase succeeded, so OK on a gold success dialog only
		// closes the box.
		if (isEnteringLockerRoom)
		{
			if (OnPurchaseFullGameCompleted != null)
				OnPurchaseFullGameCompleted();

			isEnteringLockerRoom = false;
			isPurchasingFullGame = false;
		}
	}
	void DestroyIAPCanvas()
	{
		// Only an active canvas is destroyed, and only then is the canvasIsActive guard freed.
		if (tempIAPCanvas.activeSelf == true)
		{
			canvasIsActive = false;
			Destroy(tempIAPCanvas);
		}
	}
#endregion
	#region Transitions

	/// <summary>
	/// Plays the IAPBox closing transition first; the canvas is destroyed only when the controller
	/// reports that the transition is complete.
	/// </summary>
	protected void DestroyBox()
	{
		uiController.ActivateUI(false,"IAPBox");
		uiController.OnCompleteTransition += DestroyIAPCanvas;
	}
	
	protected void ShowPurchasingProgress()
	{
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("purchase_processing_description"),
		                                                      string.Empty,
		                                                      string.Empty, 
		                                                      () => AlertMessageController.Instance.DestroyMessageBox());		
	}
	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the delayed success dialog; the same
	/// holds for the failure and owned dialogs below.
	/// </summary>
	protected void OnPurchasingSuccessfulDialogueBox()
	{
		if (isPurchasingFullGame == false)
			AlertMessageController.Instance.DestroyMessageBox(true);

		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_successful_description"),
			                                                    LanguageManager.Instance.GetText("ok"),
			                                                    string.Empty, 
			                                                    ()=>{
				                                                    AlertMessageController.Instance.DestroyMessageBox(true);
				                                                    ScheduleToEnterLockerRoom();
			                                                    });
		
	}
	protected void OnPurchasingFailureDialogueBox()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);

		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_failure_description"),
			                                                    LanguageManager.Instance.GetText("ok"),
			                                                    string.Empty, 
			                                                    ()=>{											                                    		
				                                                    AlertMessageController.Instance.DestroyMessageBox(true);
			                                                    });
	}
	protected void OnPurchasingOwnedDialogueBox()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("purchase_owned_description"),
			                                                    LanguageManager.Instance.GetText("ok"),
			                                                    string.Empty,
			                                                    ()=>{											                                    		
				                                                    AlertMessageController.Instance.DestroyMessageBox(true);
			                                                    });
	}	
	#endregion

	#region Product and Purchase Control
	/// <summary>
	/// Requests every product type; the gold and full-game flows use the typed overload below.
	/// </summary>
	public void RequestProductList()
	{
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, 
			                                                    LanguageManager.Instance.GetText("requesting_description"),
			                                                    string.Empty,
			                                                    string.Empty, 
			                                                    () => AlertMessageController.Instance.DestroyMessageBox());

		
		IAPManager.Instance.GetIAPProductList(IAPType.All,
		                                      RequestProductComplete,
		                                      RequestProductFailed );
	}

	public void RequestProductList(IAPType _type)
	{
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, 
			                                                    LanguageManager.Instance.GetText("requesting_description"),
			                                                    string.Empty,
			                                                    string.Empty, 
			                                                    () => AlertMessageController.Instance.DestroyMessageBox());

		
		// The result arrives through one of the two callbacks, and the requesting box stays up
		// until a callback closes it.
		IAPManager.Instance.GetIAPProductList(_type,
		                                      RequestProductComplete,
		                                      RequestProductFailed );
	}

	public void RequestProductComplete(List<IAPProduct> _productList)
	{
		// During a full-game purchase, the requesting box is left open as the progress display
		// until PurchaseSuccessful, PurchaseFailed or PurchaseOwned closes it.
		if (isPurchasingFullGame == false)
			AlertMessageController.Instance.DestroyMessageBox(true);
		
		tempIAPProductList = _productList;
		
		if (isAccessingGoldPurchase)
		{
			InvokeInitGoldCanvas();
			isAccessingGoldPurchase = false;
		}
		
		// Id 1 is the full-game product; a game that is already unlocked skips the purchase.
		if (PlayerDataManager.Instance.FullGameUnlock == false && isPurchasingFullGame)
			Purchase (1);
	}
	
	void RequestProductFailed(string _error)
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		
		Debug.Log("Request Product Failed : " + _error);

		if (isPurchasingFullGame)
		{
			if (OnPurchaseFullGameFailure != null)
				OnPurchaseFullGameFailure();

			isPurchasingFullGame = false;
		}

		// Frees the guard so the gold canvas can be requested again.
		if (canvasIsActive == true)
		    canvasIsActive = false;
	}

	public void Purchase(int _id)
	{
		// The full-game flow already has the requesting box open, so a second progress box is
		// shown only for other purchases.
		if (isPurchasingFullGame == false)
			ShowPurchasingProgress();

		IAPManager.Instance.PurchaseProduct(_id,
		                                    PurchaseSuccessful,
		                                    PurchaseFailed,
		                                    PurchaseOwned);
	}

	void PurchaseSuccessful(IAPProduct _product)
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		// The result dialog appears 0.3 seconds after the box closes; the string must match the
		// method name.
		Invoke("OnPurchasingSuccessfulDialogueBox", 0.3f );
		
		ProductDetail detail = IAPManager.Instance.GetIAPProductDetail(_product.productID);
		
		// The type's enum name picks the branch; any other type only gets the success dialog.
		switch (detail.Type.ToString())
		{
			case "FullGame" :
				PlayerDataManager.Instance.FullGameUnlock = true;
				isEnteringLockerRoom = true;
				LogBuyFullGameEvent();
				break;
			case "Gold" :
				CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(detail.Value, true);
				// Turns the store id into the log tier; e.g. Id "3" gives 2, which logs 2000 gold.
				LogBuyJSGoldEvent(int.Parse(detail.Id) - 1);
				break;
		}
	}
	
	void PurchaseFailed(string _error)
	{	
		AlertMessageController.Instance.DestroyMessageBox(true);
		Debug.Log("Purchase Failed : " + _error);

		if (isPurchasingFullGame)
		{
			if (OnPurchaseFullGameFailure != null)
				OnPurchaseFullGameFailure();

			isPurchasingFullGame = false;
		}
		
		Invoke("OnPurchasingFailureDialogueBox", 0.3f);
	}
	
	void PurchaseOwned(string _error)
	{		
		AlertMessageController.Instance.DestroyMessageBox(true);

		if (isPurchasingFullGame)
		{
			if (OnPurchaseFullGameFailure != null)
				OnPurchaseFullGameFailure();
			
			isPurchasingFullGame = false;
		}
		
		Invoke("OnPurchasingOwnedDialogueBox", 0.3f);
	}

	public void OnUnlockFullGame()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Started by name so the 0.3-second delay passes before the request; the string must
			// match the coroutine's name.
			StartCoroutine("PurchaseFullGame");
		}
		else
		{
			StartCoroutine("NoInternetAccess");
		}
	}

	IEnumerator NoInternetAccess()
	{
		yield return new WaitForSeconds(0.3f);

		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("no_internet_description"),
			                                                    LanguageManager.Instance.GetText("ok"), 
			                                                    string.Empty, 
			                                                    ()=>
		                                                    	{
			                                                        AlertMessageController.Instance.DestroyMessageBox(true);
			                                                        return;
		                                                        });
		AlertMessageController.Instance.ModifyMessageBox(true,false, false);

		Debug.Log("No connection detected");

		// Callers are told of the failure right away, while the dialog is still open.
		if (OnPurchaseFullGameFailure != null)
			OnPurchaseFullGameFailure();
	}


	IEnumerator PurchaseFullGame()
	{
		yield return new WaitForSeconds(0.3f);

		// The flag must be set before the request so that RequestProductComplete goes on to
		// Purchase(1).
		isPurchasingFullGame = true;
		RequestProductList(IAPType.FullGame);
	}
#endregion

	public void OnPurchaseEnergyButtonClick(int type)
	{
		// Tier 1 costs 10 gold for 5 energy, tier 2 costs 20 for 10, and tier 3 costs 30 for 25;
		// any other value sets both to zero.
		switch(type)
		{
		case 1:
			goldCost = 10;
			energy = 5;
			break;
		case 2:
			goldCost = 20;
			energy = 10;
			break;
		case 3:
			goldCost = 30;
			energy = 25;
			break;
		default:
			goldCost = 0;
			energy = 0;
			Debug.Log("error in purchasing energy");
			break;
		}

		int maxEnergy = 0;
		// The energy cap is 60 before the full game is unlocked and 100 after.
		if(PlayerDataManager.Instance.FullGameUnlock == false)
			maxEnergy = 60;
		else
			maxEnergy = 100;
		
		// Only an exact match with the cap shows the full alert; any other amount goes to the
		// confirmation.
		if( CurrencySystemController.Instance.CurrencySystemManager().GetCurrentEnergy() == maxEnergy)
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("energy_full_description"),
			                                                    LanguageManager.Instance.GetText("ok"),
			                                                    string.Empty,
			                                                    ()=>{											                                    		
				                                                    AlertMessageController.Instance.DestroyMessageBox(true);
			                                                    });
		}
		else
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, LanguageManager.Instance.GetText("energy_purchase_confirmation_part_1_description") + energy + 
			                                                    LanguageManager.Instance.GetText("energy_purchase_confirmation_part_2_description") + goldCost + 
			                                                    LanguageManager.Instance.GetText("energy_purchase_confirmation_part_3_description"), 
			                                                    LanguageManager.Instance.GetText("yes"),
			                                                    LanguageManager.Instance.GetText("no"),
			                                                    ()=>{OnPurchaseEnergyYesButtonClick();}, 
			                                                    ()=>{AlertMessageController.Instance.DestroyMessageBox(true); });
		}
	}

	public void OnPurchaseEnergyYesButtonClick()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);

		// A false result from RemoveJSGold ends here, so energy is added only after the gold was
		// removed.
		if( CurrencySystemController.Instance.CurrencySystemManager().RemoveJSGold(goldCost, string.Empty, false, true) == false)
		   return;

		CurrencySystemController.Instance.CurrencySystemManager().AddEnergy(energy);

		LogBuyConditionEvent();
	}
	
	public void OnPurchaseGoldButtonClick(int type)
	{
		switch(type)
		{
		case 1:
			// Button tiers 1 to 3 become store ids 2 to 4, the same ids whose products fill the
			// gold canvas.
			Purchase(2);
			break;
		case 2:
			Purchase(3);
			break;
		case 3:
			Purchase(4);
			break;
		default:
			Debug.Log("error on purchasing gold");
			break;
		}
	}

	public void OnDoneButtonClick()
	{
		uiAudio.OnButtonClicked();
		DestroyBox();
	}

	public void LogBuyFullGameEvent()
	{
		Dictionary<string,string> log = new Dictionary<string,string>();
		
		log.Add("Full Game", "Bought");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), log, false);
	}

	public void LogBuyJSGoldEvent(int _type)
	{
		Dictionary<string,string> log = new Dictionary<string,string>();
		
		// Types 1 to 3 each log one gold amount; any other value logs nothing.
		switch(_type)
		{
		case 1:
			log.Add("JS Gold", "1500");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), log, false);
			break;
		case 2:
			log.Add("JS Gold", "2000");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), log, false);
			break;
		case 3:
			log.Add("JS Gold", "4500");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), log, false);
			break;
		}
	}

	public void LogBuyConditionEvent()
	{
		Dictionary<string,string> log = new Dictionary<string,string>();
		
		// Keys the log on the energy field left by the last tier clicked; an amount other than 5,
		// 10 or 25 is only written to the debug log.
		if( energy == 5)
		{
			log.Add("Condition", "5 Condition");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), log, false);
		}
		else if( energy == 10)
		{
			log.Add("Condition", "10 Condition");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), log, false);
		}
		else if( energy == 25)
		{
			log.Add("Condition", "25 Condition");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), log, false);
		}
		else
		{
			Debug.Log("Error Condition Bought");
		}
	}
}
