/*
 * Builds the settings panel from SettingManager's list. Each SettingData becomes an instantiated
 * row, alternating between two prefabs and stacked downward inside a container sized to fit. Each
 * row shows a localized title, a localized current value and left/right arrows. An arrow click
 * changes that entry's value, passes its id to SettingManager.UpdateSetting and plays the click
 * sound. UpdateSettingView, registered as SettingManager's update handler, refreshes the values
 * and arrow states row by row by index. The panel also starts an in-app purchase restore, grants
 * items for the restored product ids and shows progress, success or failure message boxes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingView : MonoBehaviour {
	
	Text txtSettingTitle;
	GameObject settingTab;
	GameObject settingTabType1;
	GameObject settingTabType2;
	UIAudio		uiAudio;
	Button btnRestore;
	Text txtRestore;

	/// <summary>
	/// Paths relative to this object's transform, used with FindChild.
	/// </summary>
	string settingItemPath 				= "SettingContent/SettingContainer/";
	string settingTitlePath 			= "SettingContent/";

	/// <summary>
	/// Resources paths of the two alternating row prefabs.
	/// </summary>
	string item1Path 					= "Prefabs/Ui/Settings/SettingItemType1";
	string item2Path 					= "Prefabs/Ui/Settings/SettingItemType2";

	Vector3 scale 						= new Vector3(1f, 1f, 1f);
	
	float startX 						= 0f;
	float startY 						= 0f;
	/// <summary>
	/// This is the row height. The container height is tabOffsetY times the row count, and each row
	/// sits tabOffsetY below the previous one. With 63 and four settings, the container is 252 high
	/// and the rows sit at y 0, -63, -126 and -189.
	/// </summary>
	public float tabOffsetY 			= 63f;

	/// <summary>
	/// Alternation toggle that persists between calls. A value of 0 means the next row uses the
	/// first prefab.
	/// </summary>
	public int tabItemType = 0;

	GameObject tabContainer 			= null;
	/// <summary>
	/// Rows in creation order. UpdateSettingView pairs them by index with the list it receives, so
	/// that list must keep the same order and hold at least as many entries as there are rows.
	/// </summary>
	public List<GameObject> tabList 	= null;
	
	/// <summary>
	/// InitSettingView must run first, because DisplaySettingView uses the title text, container
	/// and prefabs it loads.
	/// </summary>
	void Start () {
		InitSettingView ();
		DisplaySettingView (string.Empty);
	}

	void InitSettingView(){
		txtSettingTitle = gameObject.transform.FindChild (settingTitlePath + "TitleText").GetComponent<Text>();

		tabList = new List<GameObject> ();
		tabContainer = gameObject.transform.FindChild (settingItemPath + "SettingItems").gameObject;
		settingTabType1 = Resources.Load (item1Path, typeof(GameObject)) as GameObject;
		settingTabType2 = Resources.Load (item2Path, typeof(GameObject)) as GameObject;

		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
		
		btnRestore 				= GameObject.Find("BtnRestore").GetComponent<Button>();
		txtRestore = btnRestore.transform.FindChild("Text").gameObject.GetComponent<Text>();
		txtRestore.text			= LanguageManager.Instance.GetText("restore");
	}

	void DisplaySettingView(string _type){
		List<SettingData> settingData = SettingManager.Instance.GetSettingList();
		
		SetupSettingText ();
		SetupSettingItem (settingData);

		// Calls SettingManager's remove method first, then registers UpdateSettingView as the
		// handler SettingManager invokes with the setting list.
		SettingManager.Instance.RemoveSettingUpdateHander();
		SettingManager.Instance.AddSettingUpdateHandler (new SettingManager.MySettingDataUpdate (UpdateSettingView));
	}
	
	void SetupSettingText(){
		txtSettingTitle.text 				= LanguageManager.Instance.GetText("setting_title");
	}
	
	void SetupSettingItem(List<SettingData> _settingItemList){
		tabContainer.GetComponent<RectTransform>().sizeDelta = new Vector2 (0f, tabOffsetY * _settingItemList.Count);

		for (int i = 0; i < _settingItemList.Count; i++) {
			// Flips tabItemType on every row so the rows alternate prefabs. Starting from 0, the
			// first, third and fifth rows use the first prefab and the others use the second.
			if(tabItemType == 0){
				tabItemType			= 1;
				settingTab			= Instantiate (settingTabType1) as GameObject;
			}else{
				tabItemType			= 0;
				settingTab			= Instantiate (settingTabType2) as GameObject;
			}
			
			Text txtTitle				= settingTab.transform.Find ("Title").GetComponent<Text>();
			Text txtValue				= settingTab.transform.Find ("Value").GetComponent<Text>();
			Button btnArrowLeft			= settingTab.transform.Find ("ArrowLeft").GetComponent<Button>();
			Button btnArrowRight		= settingTab.transform.Find ("ArrowRight").GetComponent<Button>();
			
			txtTitle.text 				= LanguageManager.Instance.GetText(_settingItemList[i].GetID ());
			txtValue.text 				= LanguageManager.Instance.GetText(_settingItemList[i].GetValueFromList ());

			// private data copy for return
			SettingData tempData = _settingItemList[i];

			// Each closure captures this iteration's tempData rather than the shared loop variable
			// i. This way a click acts on its own row's entry after the loop has moved on.
			btnArrowLeft.onClick.AddListener(() => {
				tempData.ChangeValue(false);
				SettingManager.Instance.UpdateSetting (tempData.GetID());
				uiAudio.OnButtonClicked();
			});
			
			btnArrowRight.onClick.AddListener(() =>{
				tempData.ChangeValue (true);
				SettingManager.Instance.UpdateSetting (tempData.GetID ());
				uiAudio.OnButtonClicked();
			});

			// Max is checked before min, so an entry that is both at max and at min gets only its
			// left arrow enabled.
			if(_settingItemList[i].IsMaxValue () == true){
				btnArrowRight.interactable			= false;
				btnArrowLeft.interactable			= true;
			}else if(_settingItemList[i].IsMinValue () == true){
				btnArrowRight.interactable			= true;
				btnArrowLeft.interactable			= false;
			}else{
				btnArrowRight.interactable			= true;
				btnArrowLeft.interactable			= true;
			}
			
			settingTab.name					= txtTitle.text;
			
			// Reparenting first makes the localPosition below relative to the container. Scale is
			// then reset to 1, because reparenting keeps the world scale and can change the local
			// scale.
			settingTab.transform.parent		= tabContainer.transform;
			settingTab.transform.localPosition							= new Vector3(startX, startY, 0);
			
			settingTab.GetComponent<RectTransform>().localScale			= scale;
			
			tabList.Add(settingTab);
			
			startY							-= tabOffsetY;
		}
	}

	/// <summary>
	/// Only the value text and arrow interactability are refreshed. Titles and rows are not
	/// rebuilt, and the same max-before-min rule as in SetupSettingItem applies.
	/// </summary>
	public void UpdateSettingView(List<SettingData> _settingItemList){
		for (int i = 0; i < tabList.Count; i++) {
			Button BtnValueRight			= tabList [i].transform.Find ("ArrowRight").GetComponent<Button>();
			Button BtnValueLeft				= tabList [i].transform.Find ("ArrowLeft").GetComponent<Button>();
			Text txtValue					= tabList [i].transform.Find ("Value").GetComponent<Text>();
			
			txtValue.text					= LanguageManager.Instance.GetText (_settingItemList [i].GetValueFromList ());
			
			if(_settingItemList [i].IsMaxValue () == true){
				BtnValueRight.interactable		= false;
				BtnValueLeft.interactable		= true;
			}else if(_settingItemList [i].IsMinValue () == true){
				BtnValueRight.interactable		= true;
				BtnValueLeft.interactable		= false;
			}else{
				BtnValueRight.interactable		= true;
				BtnValueLeft.interactable		= true;
			}
		}
	}

	//================IN APP RESTORE PURCHASE===================//
	public void RestoreInAppPurchase(){
		// Shows a processing dialog whose callback closes it. Then it asks IAPManager to restore
		// just the full-game product id, and results come back through RestoreSuccess,
		// RestoreFinished and RestoreFailed.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
		                                                      LanguageManager.Instance.GetText("restore_proccessing"),
		                                                      string.Empty,
		                                                      string.Empty,
		                                                      () => AlertMessageController.Instance.DestroyMessageBox(),
		                                                      null, true);
		string[] productIDs = new string[]{IAPManager.Instance.Product_FullGame_ID};
		IAPManager.Instance.RestoreProduct(RestoreSuccess, RestoreFinished, RestoreFailed, productIDs);
	}
	
	
	/// <summary>
	/// Called with a restored product. Each branch checks the purchase history first. A new id is
	/// recorded and its item granted, while an id already in history is only logged, so nothing is
	/// granted twice.
	/// </summary>
	void RestoreSuccess(IAPProduct _product){
		
		switch(_product.productID)
		{
			case "jumpsmash15.fullgame":

				if(!PlayerDataManager.Instance.iapData.CheckHistory(_product.productID))
				{
					PlayerDataManager.Instance.iapData.AddIAPData(_product.productID);
					PlayerDataManager.Instance.FullGameUnlock = true;
				}
				else
				{
					Debug.Log("Restore Full Game : Already unlocked the Full Game");
				}

			break;
			case "jumpsmash15.racket1":
			case "jumpsmash15.racket2":
			case "jumpsmash15.racket3":
			case "jumpsmash15.racket4":
			case "jumpsmash15.jersey1":
			case "jumpsmash15.jersey2":
			case "jumpsmash15.jersey3":
			case "jumpsmash15.jersey4":
			case "jumpsmash15.pant1":
			case "jumpsmash15.pant2":
			case "jumpsmash15.pant3":
			case "jumpsmash15.pant4":
			case "jumpsmash15.shoe1":
			case "jumpsmash15.shoe2":
			case "jumpsmash15.shoe3":
			case "jumpsmash15.shoe4":

				if(!PlayerDataManager.Instance.iapData.CheckHistory(_product.productID))
				{
					// The product detail's Value is what gets added to the player's purchased
					// items.
					ProductDetail unlockedData = IAPManager.Instance.GetIAPProductDetail(_product.productID);

					PlayerDataManager.Instance.iapData.AddIAPData(_product.productID);
					PlayerDataManager.Instance.AddPurchasedItemData(unlockedData.Value);
				}
				else
				{
					Debug.Log("You have the " + _product.productID + " in your game");
				}

				break;
			case "jumpsmash15.characterall":

				// For the bundle, ids are built by appending 1 through 4 to this prefix, and each
				// single-character product's detail value is unlocked. Only the bundle id itself
				// goes into the history.
				string characterID = "jumpsmash15.character";

				if(!PlayerDataManager.Instance.iapData.CheckHistory(_product.productID))
				{
					PlayerDataManager.Instance.iapData.AddIAPData(_product.productID); 

					for(int i = 1; i <= 4 ; i++)
					{
						ProductDetail unlockedData = IAPManager.Instance.GetIAPProductDetail(characterID + i);
						
						PlayerDataManager.Instance.AddUnlockedCharacterData(unlockedData.Value);
					}
				}	
				else
				{
					Debug.Log("You have the " + _product.productID + " in your game");
				}

				break;
			case "jumpsmash15.character1":
			case "jumpsmash15.character2":
			case "jumpsmash15.character3":
			case "jumpsmash15.character4":

				if(!PlayerDataManager.Instance.iapData.CheckHistory(_product.productID))
				{
					PlayerDataManager.Instance.iapData.AddIAPData(_product.productID);

					ProductDetail unlockedData = IAPManager.Instance.GetIAPProductDetail(_product.productID);
					PlayerDataManager.Instance.AddUnlockedCharacterData(unlockedData.Value);
				}
				else
				{
					Debug.Log("You have the " + _product.productID + " in your game");
				}
			break;
		}		                  
	}

	/// <summary>
	/// Closes the processing box, then shows the result one second later. Invoke looks the method
	/// up by its string name, so renaming OnRestoreCompleted would stop it being called without an
	/// error.
	/// </summary>
	void RestoreFinished(){
		AlertMessageController.Instance.DestroyMessageBox(true);
		Invoke("OnRestoreCompleted", 1f);

	}
	
	void RestoreFailed(string _error){
		Debug.Log("Restore Failed");
		AlertMessageController.Instance.DestroyMessageBox(true);
		// Failure follows the same order as success: close the box, then show the alert one second
		// later by name.
		Invoke("OnRestoreFailed", 1f);
	}

	void OnRestoreCompleted(){
		// Alert with a localized OK button whose callback closes the box.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
		                                                      LanguageManager.Instance.GetText("restore_successful"),
		                                                      LanguageManager.Instance.GetText("ok"),
		                                                      string.Empty,
		                                                      () =>{
			AlertMessageController.Instance.DestroyMessageBox(true);
		},null, true);
	}

	void OnRestoreFailed(){
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
		                                                      LanguageManager.Instance.GetText("restore_failed"),
		                                                      LanguageManager.Instance.GetText("ok"),
		                                                      string.Empty,
		                                                      () =>{
			AlertMessageController.Instance.DestroyMessageBox(true);
		},null, true);
	}
}
