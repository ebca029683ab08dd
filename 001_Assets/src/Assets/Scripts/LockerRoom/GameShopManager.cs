/*
 * Runs the locker-room game shop. At start it loads each equipment category and keeps only entries
 * bought with currency or already owned. It builds one list item per entry under that category's
 * rect. Choosing a tab or swiping moves currentSelectedItem within currentList, and UpdateDisplay
 * then refreshes the name, the page counter, the stat deltas, the preview material on the
 * character and the purchase or equip buttons, while LoadCharacterStat animates the stat wheels. A
 * purchase goes through a confirmation box whose Yes callback spends coins or gold and records the
 * item, and equipping writes the slot and the stat differences to PlayerDataManager. The character
 * part objects are found in LoadCharacterEquipment, which EnterGameShop runs before its first
 * LoadItemTab because UpdateDisplay repaints those objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameShopManager : MonoBehaviour {
	private LockerRoomView lockerRoomView;
	private LockerRoomManager lockerRoomManager;
    private UIAudio uiAudio;
    private CustomizationCharacter customizationCharacter;

    /// <summary>
    /// Index into currentList. LoadItemTab sets it to the equipped item's position, and each swipe
    /// or arrow button moves it by exactly one.
    /// </summary>
    private int currentSelectedItem = 0;
    /// <summary>
    /// Refers to the same list object as one of racquetList, clothesList, pantsList or shoesList,
    /// assigned through SetActiveTab, so it always shows the active tab's filtered entries.
    /// </summary>
    private List<EquipmentDetail> currentList = new List<EquipmentDetail>();
    /// <summary>
    /// Tab number: 1 racquet, 2 clothes, 3 pants, 4 shoes. Minus one, it indexes
    /// currentEquippedList, and it is passed as the slot number to UpdatePlayerEquipment.
    /// </summary>
    private int currentSelectedTab = 1;
    
    private GameObject activeTab;
	private RectTransform racquet_rect;
	private RectTransform clothes_rect;
	private RectTransform pants_rect;
	private RectTransform shoes_rect;

    /// <summary>
    /// Plus colours positive item deltas, minus colours negative ones, and exceed colours a wheel
    /// value whose base plus item goes above 100.
    /// </summary>
    private readonly Color32 colorPlus = new Color32(0, 204, 255, 255);
	private readonly Color32 colorMinus = new Color32(255, 146, 59, 255);
	private readonly Color32 colorExceed = new Color32(0, 203, 252, 255);
	private readonly Color32 colorWhite = new Color32(255, 255, 255, 255);
    private readonly Color32 colorGray = new Color32(156, 156, 156, 255);

    private Material racquetsMaterial;
	private Material clothesMaterial;
	private Material pantsMaterial;
	private Material shoesMaterial;

    private GameObject racquetsObj;
    private GameObject clothesObj;
    private GameObject pantsObj;
    private GameObject shoesObj;

    /// <summary>
    /// Filtered per-category lists that the shop shows. Their order matches the order of the
    /// instantiated item objects under each rect.
    /// </summary>
    private List<EquipmentDetail> racquetList = new List<EquipmentDetail>();
    private List<EquipmentDetail> clothesList = new List<EquipmentDetail>();
    private List<EquipmentDetail> pantsList = new List<EquipmentDetail>();
    private List<EquipmentDetail> shoesList = new List<EquipmentDetail>();
    /// <summary>
    /// Every equipment entry. It is used to find the material and stats of an equipped item by id,
    /// including items the filter left out of a tab.
    /// </summary>
    private List<EquipmentDetail> eqFullList = new List<EquipmentDetail>();

    private List<EquipmentDetail> eqlist = new List<EquipmentDetail>();
    /// <summary>
    /// Unfiltered category lists as returned by EquipmentManager, used only as input to the filter.
    /// </summary>
    private List<EquipmentDetail> racquetsDetailList = new List<EquipmentDetail>();
    private List<EquipmentDetail> clothesDetailList = new List<EquipmentDetail>();
    private List<EquipmentDetail> pantsDetailList = new List<EquipmentDetail>();
    private List<EquipmentDetail> shoesDetailList = new List<EquipmentDetail>();
    /// <summary>
    /// Ids the player has bought. It is a local copy of PlayerDataManager's list, refreshed after
    /// each purchase.
    /// </summary>
    private List<int> eqOwnedCheckList = new List<int>();
    /// <summary>
    /// Equipped ids in the order racquet, jersey, pant, shoe, so index 0 to 3 equals tab number
    /// minus one.
    /// </summary>
    private List<int> currentEquippedList = new List<int>();

	private SnapToGrid snapping;

    /// <summary>
    /// Holds OnPurchaseYesClick after Init. Only the No delegate is handed to the message box; Yes
    /// is passed as a lambda.
    /// </summary>
    private Action onPurchaseYesClick;
    private Action onPurchaseNoClick;

    private GameObject myCharacter;
    /// <summary>
    /// Rotation captured in EnterGameShop and restored by ResetRotate.
    /// </summary>
    private Quaternion characterRotOrigin = Quaternion.identity;
    private Vector3 characterRotation = Vector3.zero;
    /// <summary>
    /// While true, Update calls StartRotate every frame, even after the speed has decayed to zero.
    /// </summary>
    public bool endlessRotate = false;
    /// <summary>
    /// Spin speed in degrees per second. It starts at plus or minus 1200 and decays towards zero.
    /// </summary>
    private float rotateSpeed;

    private void Awake () {
		// Init runs in Awake so every reference and event subscription exists before Start builds
		// the item lists.
		Init();
	}

	// Use this for initialization
	void Start () {
		// All four rects stay hidden until LoadItemTab shows the one for the chosen tab.
		HideItemRectList();
		InitItem();
	}

	// Update is called once per frame
	void Update () {
        // Re-triggers the idle pose each frame whenever the manager has an animator.
        if (lockerRoomManager.anim != null)
        {
            lockerRoomManager.TriggerIdlePose();
        }
        if (endlessRotate)
        {
            StartRotate();
        }
    }

    private void Init() {
		// Scene objects are found by name, so each of these objects must exist with the named
		// component, or GetComponent is called on null and throws.
		lockerRoomView = GameObject.Find("LockerRoomController").GetComponent<LockerRoomView>();
		lockerRoomManager = GameObject.Find("LockerRoomController").GetComponent<LockerRoomManager>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        customizationCharacter = GameObject.Find("Customization_Panel").GetComponent<CustomizationCharacter>();

        onPurchaseYesClick += OnPurchaseYesClick;
        onPurchaseNoClick += OnPurchaseNoClick;

        racquet_rect = lockerRoomView.racquet_rect;
		clothes_rect = lockerRoomView.clothes_rect;
		pants_rect = lockerRoomView.pants_rect;
		shoes_rect = lockerRoomView.shoes_rect;

		snapping = new SnapToGrid();

        //regarding the swipping
        lockerRoomView.scrollRectHandler.OnDragtoLeft += OnSelectNext;
        lockerRoomView.scrollRectHandler.OnDragtoRight += OnSelectPrevious;

        //to clear all the stat display texts in ranking
        lockerRoomView.offense_wheel_base_img.fillAmount = 0;
		lockerRoomView.defense_wheel_base_img.fillAmount = 0;
		lockerRoomView.accuracy_wheel_base_img.fillAmount = 0;
        lockerRoomView.offense_wheel_minus_img.fillAmount = 0;
        lockerRoomView.defense_wheel_minus_img.fillAmount = 0;
        lockerRoomView.accuracy_wheel_minus_img.fillAmount = 0;
        lockerRoomView.offense_wheel_plus_img.fillAmount = 0;
        lockerRoomView.defense_wheel_plus_img.fillAmount = 0;
        lockerRoomView.accuracy_wheel_plus_img.fillAmount = 0;
        lockerRoomView.offense_wheel_value_txt.text = "0";
		lockerRoomView.defense_wheel_value_txt.text = "0";
		lockerRoomView.accuracy_wheel_value_txt.text = "0";

        // The rotation methods and EnterGameShop turn this object.
        myCharacter = GameObject.Find("Character_Player");
	}
	
	private void InitItem() {
        //race condition that loads the unsaved value first, therefore need to reload the data again in here
        racquetsDetailList = EquipmentManager.instance.InitEquipmentListByType("Racquet");
        clothesDetailList = EquipmentManager.instance.InitEquipmentListByType("Clothes");
        pantsDetailList = EquipmentManager.instance.InitEquipmentListByType("Pants");
        shoesDetailList = EquipmentManager.instance.InitEquipmentListByType("Shoes");

        eqFullList = EquipmentManager.instance.InitCompleteEquipmentList();
        // The owned ids must be loaded before filtering, because the filter keeps DLC items only
        // when their id is in this list.
        eqOwnedCheckList = new List<int>(PlayerDataManager.Instance.purchasedItemList);

        // The order must match the tab numbers, since later code indexes this list with
        // currentSelectedTab - 1.
        currentEquippedList = new List<int> {
            PlayerDataManager.Instance.characterData.Racquet,
            PlayerDataManager.Instance.characterData.Jersey,
            PlayerDataManager.Instance.characterData.Pant,
            PlayerDataManager.Instance.characterData.Shoe
        };

        //filter the lists loaded by manager with types
        FilterEquipmentListByPurchaseMethod(racquetsDetailList, racquetList);
        FilterEquipmentListByPurchaseMethod(clothesDetailList, clothesList);
        FilterEquipmentListByPurchaseMethod(pantsDetailList, pantsList);
        FilterEquipmentListByPurchaseMethod(shoesDetailList, shoesList);

        //load the list display item inside the gamehop view
        InitItemImageList(racquetList, racquet_rect);
		InitItemImageList(clothesList, clothes_rect);
		InitItemImageList(pantsList, pants_rect);
		InitItemImageList(shoesList, shoes_rect);
	}

    /// <summary>
    /// In step mode each call turns the character 5 degrees at once, negative for left. In endless
    /// mode it only sets a start speed of -1200 or 1200, which Update applies through StartRotate.
    /// </summary>
    public void RotateCharacter(bool _isLeft, bool _endlessRotate)
    {
        endlessRotate = _endlessRotate;

            if (_isLeft)
            {
                if(endlessRotate)
                {
                    rotateSpeed = -1200;
                }
                else
                {
                    characterRotation = new Vector3(0, -5, 0);
                }
            }
            else
            {
                if(endlessRotate)
                {
                    rotateSpeed = 1200;
                }
                else
                {
                    characterRotation = new Vector3(0, 5, 0);
                }
                
            }

        if (!endlessRotate)
        {
            myCharacter.transform.Rotate(characterRotation);
        }
        
    }

    /// <summary>
    /// Moves the speed 20 towards zero each frame and turns by speed times deltaTime. From 1200 it
    /// takes 60 frames to reach exactly 0, and the first frame at about 60 fps turns 1180 * 0.0167,
    /// about 19.7 degrees.
    /// </summary>
    private void StartRotate()
    {
        if(rotateSpeed > 0)
        {
            rotateSpeed -= 20f;
            characterRotation = new Vector3(0, rotateSpeed, 0);
            myCharacter.transform.Rotate(characterRotation * Time.deltaTime);
        }
        else if (rotateSpeed < 0)
        {
            rotateSpeed += 20f;
            characterRotation = new Vector3(0, rotateSpeed, 0);
            myCharacter.transform.Rotate(characterRotation * Time.deltaTime);
        }
        else
        {
            // Speed is already zero here, so the character stays still while endlessRotate remains
            // true.
            rotateSpeed = 0;
        }
    }
    
    /// <summary>
    /// Clears the speed only. endlessRotate is untouched, so Update keeps calling StartRotate,
    /// which does nothing at zero.
    /// </summary>
    public void StopRotate()
    {
        rotateSpeed = 0;
        characterRotation = new Vector3(0, 0, 0);
    }

    public void ResetRotate()
    {
        StopRotate();
        // Restores the rotation captured in EnterGameShop.
        myCharacter.transform.rotation = characterRotOrigin;
    }

    /// <summary>
    /// Keeps an entry when its purchase method is below 10 or its id is owned. For example, method
    /// "12" with id "40" is kept only if 40 is in eqOwnedCheckList. Both fields go through
    /// int.Parse, which throws on non-numeric text.
    /// </summary>
    private void FilterEquipmentListByPurchaseMethod(List<EquipmentDetail> oldList, List<EquipmentDetail> newList) {
		foreach(EquipmentDetail eqDetail in oldList) {
            //currency equipments are all from 1 - 9, dlc equipments are from 10 - 99
            if (int.Parse(eqDetail.purchaseMethod) < 10 || eqOwnedCheckList.Contains(int.Parse(eqDetail.id))) {
                newList.Add(eqDetail); 
			}
        }
    }

    private void InitItemImageList (List<EquipmentDetail> _eqList, RectTransform _rectTransform) {
        foreach (EquipmentDetail eqDetail in _eqList) {
            // Loads the prefab at the entry's resource path. Children are added in list order, so
            // child position equals list index for snapping.
            GameObject itemObj = Instantiate(Resources.Load(eqDetail.path, typeof(GameObject))) as GameObject;
            itemObj.transform.SetParent(_rectTransform);
            //sometime the setup of local position by unity cause error and allow z pos to be out of the canvas
            itemObj.GetComponent<RectTransform>().localPosition = new Vector3(itemObj.GetComponent<RectTransform>().localPosition.x, itemObj.GetComponent<RectTransform>().localPosition.y, 0);
        }

		// Stretches the rect's x scale to the entry count, for example 5 for five items.
		_rectTransform.localScale = new Vector3(_eqList.Count, 1, 1);
		snapping.AssignValue(_eqList.Count, _rectTransform.rect.width, (int)(_rectTransform.rect.width/2));
	}

	private void HideItemRectList () {
		lockerRoomView.ShowItemListRect (racquet_rect, false);
		lockerRoomView.ShowItemListRect (clothes_rect, false);
		lockerRoomView.ShowItemListRect (pants_rect, false);
		lockerRoomView.ShowItemListRect (shoes_rect, false);
	}

    #region Stat display changes

    /// <summary>
    /// Stops any running stat animation and waits 0.3 s before animating the three wheels towards
    /// the selected item's values. Item stats are parsed as float, but they are truncated to int
    /// when added to the base.
    /// </summary>
    IEnumerator LoadCharacterStat(){
        MeterController.OnStopStatChange();

        yield return new WaitForSeconds(0.3f);

        ExecuteBasePlusMinusWheel(lockerRoomView.offense_wheel_base_img, lockerRoomView.offense_wheel_plus_img, lockerRoomView.offense_wheel_minus_img, lockerRoomView.offense_wheel_value_txt, lockerRoomManager.characterData.Offense, float.Parse(currentList[currentSelectedItem].offense));
        ExecuteBasePlusMinusWheel(lockerRoomView.defense_wheel_base_img, lockerRoomView.defense_wheel_plus_img, lockerRoomView.defense_wheel_minus_img, lockerRoomView.defense_wheel_value_txt, lockerRoomManager.characterData.Defense, float.Parse(currentList[currentSelectedItem].defense));
        ExecuteBasePlusMinusWheel(lockerRoomView.accuracy_wheel_base_img, lockerRoomView.accuracy_wheel_plus_img, lockerRoomView.accuracy_wheel_minus_img, lockerRoomView.accuracy_wheel_value_txt, lockerRoomManager.characterData.Accuracy, float.Parse(currentList[currentSelectedItem].accuracy));

    }
    
    /// <summary>
    /// Waits the same 0.3 s as the glow bar tween before enabling the tab's wording animator.
    /// OnTabClick stops it by name so a quick switch does not light the earlier tab.
    /// </summary>
    IEnumerator ChangeTabWordingColor (Animator anim) {
		yield return new WaitForSeconds (0.3f);

        anim.enabled = true;
	}

    /// <summary>
    /// Three cases. With base 60 and item +10, the base animates to 60 and the plus layer animates
    /// to 70 with the text. With item -10, the base animates to 50 with the text and the minus
    /// layer is set to 0.6, so the lost part shows behind the base. With 0, only the base animates.
    /// </summary>
    private void ExecuteBasePlusMinusWheel(Image _baseImage, Image _plusImage, Image _minusImage, Text _text, int _stat, float _itemStat)
    {
        if (_itemStat > 0)
        {
            //show base
            StartCoroutine(MeterController.StartStatChanges(_baseImage, _stat, 1, 100));

            //show base + extra
            _plusImage.fillAmount = _baseImage.fillAmount;
            StartCoroutine(MeterController.StartStatChanges(_plusImage, _text, (_stat + (int)_itemStat), 1, 100));

            //reset minus display
            _minusImage.fillAmount = 0f;
        }
        else if (_itemStat < 0)
        {
            //show the reduced base
            StartCoroutine(MeterController.StartStatChanges(_baseImage, _text, (_stat + (int)_itemStat), 1, 100));

            //reseting plus display
            _plusImage.fillAmount = 0f;

            //show base + minus
            _minusImage.fillAmount = _stat / 100f;

        }
        else
        {
            //show base
            StartCoroutine(MeterController.StartStatChanges(_baseImage, _text, _stat, 1, 100));

            //reset minus and plus display
            _plusImage.fillAmount = 0f;
            _minusImage.fillAmount = 0f;
        }
    }
    #endregion

    #region onClick events

    private void OnSelectNext() {
		// Does nothing on the last item; otherwise it snaps the active rect from the current index
		// to the next one before the index moves.
		if (currentSelectedItem == currentList.Count - 1) return;
		snapping.StartSnapping (currentSelectedItem, currentSelectedItem + 1, activeTab, -1,"x");
		currentSelectedItem++;
        UpdateItemStat();

        uiAudio.OnUITransition();
    }

	private void OnSelectPrevious() {
		// Does nothing on the first item, mirroring OnSelectNext.
		if (currentSelectedItem == 0) return;
		snapping.StartSnapping (currentSelectedItem, currentSelectedItem - 1, activeTab, -1,"x");
		currentSelectedItem--;

        UpdateItemStat();

        uiAudio.OnUITransition();
    }

    /// <summary>
    /// Text, buttons and the preview update at once, and the wheels follow after
    /// LoadCharacterStat's delay. The coroutine is started by name.
    /// </summary>
    private void UpdateItemStat()
    {
        UpdateDisplay();
        StartCoroutine("LoadCharacterStat");
    }

    private void UpdateDisplay()
    {
		//update item name
		lockerRoomView.page_txt.text = "( " + (currentSelectedItem + 1).ToString() + " / " + currentList.Count.ToString() + " )";
		lockerRoomView.item_txt.text = LanguageManager.Instance.GetText(currentList[currentSelectedItem].name.ToString());
		
		//set each stat text and width
		if (float.Parse(currentList[currentSelectedItem].offense) > 0) {
			lockerRoomView.offense_item_txt.text = " + " + currentList[currentSelectedItem].offense.ToString();
			lockerRoomView.offense_item_txt.color = colorPlus;
		} else if (float.Parse(currentList[currentSelectedItem].offense) < 0) {
			lockerRoomView.offense_item_txt.text = " - " + (-1 * float.Parse(currentList[currentSelectedItem].offense)).ToString();
			lockerRoomView.offense_item_txt.color = colorMinus;
		} else {
			lockerRoomView.offense_item_txt.text = string.Empty;
		}
		
		if (float.Parse(currentList[currentSelectedItem].defense) > 0) {
			lockerRoomView.defense_item_txt.text = " + " + currentList[currentSelectedItem].defense.ToString();
			lockerRoomView.defense_item_txt.color = colorPlus;
		} else if (float.Parse(currentList[currentSelectedItem].defense) < 0) {
			lockerRoomView.defense_item_txt.text = " - " + (-1 * float.Parse(currentList[currentSelectedItem].defense)).ToString();
			lockerRoomView.defense_item_txt.color = colorMinus;
		} else {
			lockerRoomView.defense_item_txt.text = string.Empty;
		}
		
		if (float.Parse(currentList[currentSelectedItem].accuracy) > 0) {
			lockerRoomView.accuracy_item_txt.text = " + " + currentList[currentSelectedItem].accuracy.ToString();
			lockerRoomView.accuracy_item_txt.color = colorPlus;
		} else if (float.Parse(currentList[currentSelectedItem].accuracy) < 0) {
			lockerRoomView.accuracy_item_txt.text = " - " + (-1 * float.Parse(currentList[currentSelectedItem].accuracy)).ToString();
			lockerRoomView.accuracy_item_txt.color = colorMinus;
		} else {
			lockerRoomView.accuracy_item_txt.text = string.Empty;
		}

        //update the display character
        switch (currentSelectedTab)
        {
            case 1:
                racquetsMaterial = Resources.Load<Material>(currentList[currentSelectedItem].materialPath);
                racquetsObj.GetComponent<Renderer>().material = racquetsMaterial;
                break;
            case 2:
                clothesMaterial = Resources.Load<Material>(currentList[currentSelectedItem].materialPath);
                clothesObj.GetComponent<Renderer>().material = clothesMaterial;
                break;
            case 3:
                pantsMaterial = Resources.Load<Material>(currentList[currentSelectedItem].materialPath);
                pantsObj.GetComponent<Renderer>().material = pantsMaterial;
                break;
            case 4:
                shoesMaterial = Resources.Load<Material>(currentList[currentSelectedItem].materialPath);
                shoesObj.GetComponent<Renderer>().material = shoesMaterial;
                break;
            default:
                Debug.Log("error in selecting material for display");
                break;
        }

        // Country is 1-based, so 1 selects nationalities[0].
        customizationCharacter.FlagDecalChanged(customizationCharacter.nationalities[(int)PlayerDataManager.Instance.characterData.Country - 1]);

        //show the purchase or equip button
        if (eqOwnedCheckList.Contains(int.Parse(currentList[currentSelectedItem].id)))
        {
            lockerRoomView.purchase_btn.gameObject.SetActive(false);
            lockerRoomView.unable_purchase_btn.gameObject.SetActive(true);
            if (currentEquippedList.Contains(int.Parse(currentList[currentSelectedItem].id)))
            {
                lockerRoomView.equip_btn.gameObject.SetActive(false);
                lockerRoomView.equipped_btn.gameObject.SetActive(true);
            }
            else
            {
                lockerRoomView.equip_btn.gameObject.SetActive(true);
                lockerRoomView.equipped_btn.gameObject.SetActive(false);
            }
        }
        else
        {
            lockerRoomView.purchase_btn.gameObject.SetActive(false);
            lockerRoomView.purchase_btn.gameObject.SetActive(true);
            lockerRoomView.equip_btn.gameObject.SetActive(false);
            lockerRoomView.equipped_btn.gameObject.SetActive(false);
            lockerRoomView.unable_purchase_btn.gameObject.SetActive(false);

            lockerRoomView.purchase_coins_txt.text = currentList[currentSelectedItem].price;

            // Method 1 shows the coin icon, method 2 the gold icon, and any other value shows
            // neither.
            if (int.Parse(currentList[currentSelectedItem].purchaseMethod) == 1)
            {
                lockerRoomView.jsCoin.SetActive(true);
                lockerRoomView.jsGold.SetActive(false);
            }
            else if (int.Parse(currentList[currentSelectedItem].purchaseMethod) == 2)
            {
                lockerRoomView.jsCoin.SetActive(false);
                lockerRoomView.jsGold.SetActive(true);
            }
            else     //dunno the price and type, just hide it
            {
                lockerRoomView.jsCoin.SetActive(false);
                lockerRoomView.jsGold.SetActive(false);
            }
        }
        #region
        // show and hide change item button
        if (currentSelectedItem == 0) {
			lockerRoomView.ShowBackItemButton(false);
		} else {
			lockerRoomView.ShowBackItemButton(true);
		}
		
		if(currentSelectedItem == currentList.Count - 1) {
			lockerRoomView.ShowNextItemButton(false);
		} else {
			lockerRoomView.ShowNextItemButton(true);
		}
		#endregion

        //set color if exceed mazimum stat

        if (lockerRoomManager.characterData.Offense + float.Parse(currentList[currentSelectedItem].offense) > 100)
        {
            lockerRoomView.offense_wheel_value_txt.color = colorExceed;
        }
        else
        {
            lockerRoomView.offense_wheel_value_txt.color = colorWhite;
        }

        if (lockerRoomManager.characterData.Defense + float.Parse(currentList[currentSelectedItem].defense) > 100)
        {
            lockerRoomView.defense_wheel_value_txt.color = colorExceed;
        }
        else
        {
            lockerRoomView.defense_wheel_value_txt.color = colorWhite;
        }

        if (lockerRoomManager.characterData.Accuracy + float.Parse(currentList[currentSelectedItem].accuracy) > 100)
        {
            lockerRoomView.accuracy_wheel_value_txt.color = colorExceed;
        }
        else
        {
            lockerRoomView.accuracy_wheel_value_txt.color = colorWhite;
        }
    }

    private void SaveCharacterEquipment()
    {

    }

    /// <summary>
    /// Stores references, not copies, so currentList reads straight from the tab's filtered list.
    /// </summary>
    private void SetActiveTab(GameObject g, List<EquipmentDetail> i) {
		activeTab = g;
		currentList = i;
	}
    
    private void OnPurchaseYesClick()
    {
        // Closes the confirmation box before the currency is deducted.
        AlertMessageController.Instance.DestroyMessageBox(true);

        int _purchaseMethod = int.Parse(currentList[currentSelectedItem].purchaseMethod);

        switch(_purchaseMethod)
        {
            case 1: //coins
                // If RemoveJSCoin returns false, the method returns early, so nothing is logged or
                // recorded and the display stays unchanged.
                if(!CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(int.Parse(currentList[currentSelectedItem].price)))
                {
                    return;
                }
                LogPurchasedEquipmentEvent(); 
                break;
            case 2: //gold
                if (!CurrencySystemController.Instance.CurrencySystemManager().RemoveJSGold(int.Parse(currentList[currentSelectedItem].price)))
                {
                    return;
                }
                LogPurchasedEquipmentEvent();
                break;
            default:
                Debug.Log("Incorrect currency type in purchase Yes button");
                break;
        }

        // Records the purchase, then rebuilds the local owned list from PlayerDataManager so
        // UpdateDisplay swaps the purchase button for the equip button.
        PlayerDataManager.Instance.AddPurchasedItemData(int.Parse(currentList[currentSelectedItem].id));
        eqOwnedCheckList = new List<int>(PlayerDataManager.Instance.purchasedItemList);
        eqOwnedCheckList.Sort();

        UpdateDisplay();
    }
    #endregion

    private void OnPurchaseNoClick()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
    }

    private void LoadItemTab(int type){

        // Picks the equipped item's position in the tab's filtered list. The equipped id is
        // expected to be in that list.
        currentSelectedItem = 0; 
        //switch on type
        switch (type)
        {
            case 1:
                currentSelectedItem = racquetList.FindIndex(x => x.id == currentEquippedList[0].ToString());
                break;
            case 2:
                currentSelectedItem = clothesList.FindIndex(x => x.id == currentEquippedList[1].ToString());
                break;
            case 3:
                currentSelectedItem = pantsList.FindIndex(x => x.id == currentEquippedList[2].ToString());
                break;
            case 4:
                currentSelectedItem = shoesList.FindIndex(x => x.id == currentEquippedList[3].ToString());
                break;
            default:
                Debug.Log("error in loading item tab");
                currentSelectedItem = 0;
                break;
        }
        // Set before UpdateItemStat so UpdateDisplay repaints the right body part.
        currentSelectedTab = type;

        //reset text
        lockerRoomView.racquet_txt.color = colorWhite;
        lockerRoomView.clothes_txt.color = colorWhite;
        lockerRoomView.pants_txt.color = colorWhite;
        lockerRoomView.shoes_txt.color = colorWhite;

        lockerRoomView.racquet_anim.enabled = false;
        lockerRoomView.clothes_anim.enabled = false;
        lockerRoomView.pants_anim.enabled = false;
        lockerRoomView.shoes_anim.enabled = false;

		RectTransform targetTrans;
		List<EquipmentDetail> detailList;

		switch(type) {
			case 1:
				targetTrans = racquet_rect;
				detailList = racquetList;

                // Slides the glow bar under the tab button over 0.3 s, the same delay the
                // coroutine waits.
                LeanTween.moveLocalX(lockerRoomView.gs_glowBar, lockerRoomView.racquet_btn.gameObject.transform.localPosition.x, 0.3f);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.racquet_anim);
                break;
			case 2:
				targetTrans = clothes_rect;
				detailList = clothesList;

                LeanTween.moveLocalX(lockerRoomView.gs_glowBar, lockerRoomView.clothes_btn.gameObject.transform.localPosition.x, 0.3f);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.clothes_anim);
                break;
			case 3:
				targetTrans = pants_rect;
				detailList = pantsList;

				LeanTween.moveLocalX (lockerRoomView.gs_glowBar, lockerRoomView.pants_btn.gameObject.transform.localPosition.x, 0.3f);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.pants_anim);
                break;
			case 4:
				targetTrans = shoes_rect;
				detailList = shoesList;

				LeanTween.moveLocalX (lockerRoomView.gs_glowBar, lockerRoomView.shoes_btn.gameObject.transform.localPosition.x, 0.3f);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.shoes_anim);
                break;
			default:
				targetTrans = null;
				detailList = null;
				Debug.Log("Error in loading item tab");
				break;
		}

		SetActiveTab(targetTrans.gameObject, detailList);
		// Snaps the newly active rect from index 0 to the equipped item's index so the list opens
		// on what the player wears.
		snapping.StartSnapping (0, currentSelectedItem, activeTab, -1, "x");

		// Hides all four rects, then shows and lays out only the target one.
		HideItemRectList();
		lockerRoomView.ShowItemListRect (targetTrans, true);
		lockerRoomView.SetUpItemLayout (targetTrans);

        UpdateItemStat();
    }

    public void LoadCharacterEquipment()
    {
        // Finds the player's parts by object name and then assigns each one the material of its
        // currently equipped id from the complete list.
        racquetsObj = GameObject.Find("Racquet_Player");
        clothesObj = GameObject.Find("jersey_5");
        pantsObj = GameObject.Find("pant_1");
        shoesObj = GameObject.Find("shoe_1");

        racquetsMaterial = racquetsObj.transform.GetComponent<Renderer>().material;
        clothesMaterial = clothesObj.transform.GetComponent<Renderer>().material;
        pantsMaterial = pantsObj.transform.GetComponent<Renderer>().material;
        shoesMaterial = shoesObj.transform.GetComponent<Renderer>().material;

        // Looks the id up in eqFullList rather than the filtered tab list, so the equipped item is
        // found even when a tab does not show it.
        racquetsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[0].ToString())].materialPath);
        racquetsObj.GetComponent<Renderer>().material = racquetsMaterial;

        clothesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[1].ToString())].materialPath);
        clothesObj.GetComponent<Renderer>().material = clothesMaterial;

        pantsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[2].ToString())].materialPath);
        pantsObj.GetComponent<Renderer>().material = pantsMaterial;

        shoesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[3].ToString())].materialPath);
        shoesObj.GetComponent<Renderer>().material = shoesMaterial;

    }

	/// <summary>
	/// Clicks are ignored while the view is transiting. Otherwise any pending tab-wording coroutine
	/// is stopped before the new tab loads.
	/// </summary>
	public void OnTabClick(int type) {
		if (lockerRoomView.CheckIsTransiting()) {
            return;
        }

		StopCoroutine ("ChangeTabWordingColor");
		LoadItemTab (type);

        uiAudio.OnButtonClicked();
    }

    public void OnPurchaseButtonClick()
    {
        uiAudio.OnButtonClicked();

        string _currency;

        // Maps purchase method 1 to the word coins and 2 to gold. Any other method leaves the
        // currency word empty in the message.
        switch (int.Parse(currentList[currentSelectedItem].purchaseMethod))
        {
            case 1: //coins
                _currency = "coins";
                break;
            case 2: //gold
                _currency = "gold";
                break;
            default:
                _currency = string.Empty;
                Debug.Log("Error in finding currency for purchasing");
                break;
        }

        // The message reads: text 1, price, currency, text 2, item name, then a question mark. Yes
        // runs the purchase, and No only closes the box.
        AlertMessageController.Instance.InstantiateMessageBox(
            AlertMessageController.MESSAGE_TYPE.CONFIRM, 
            LanguageManager.Instance.GetText("mes_gameshop_1") + " " + currentList[currentSelectedItem].price + " " + _currency + " " + 
                LanguageManager.Instance.GetText("mes_gameshop_2") + " " + currentList[currentSelectedItem].name + "?",
            LanguageManager.Instance.GetText("yes"), 
            LanguageManager.Instance.GetText("no"), 
            () => { OnPurchaseYesClick(); }, 
            onPurchaseNoClick,
            true);
    }

    public void OnNextButtonClick() {
        OnSelectNext();
    }

    public void OnPreviousButtonClick() {
        OnSelectPrevious();
    }

    public void OnEquipButtonClick() {

        // Takes the item currently in this tab's slot before overwriting it, because the stat
        // change is the new value minus the old one.
        EquipmentDetail previous = eqFullList.Find(x => x.id == currentEquippedList[currentSelectedTab - 1].ToString());
        currentEquippedList[currentSelectedTab - 1] = int.Parse(currentList[currentSelectedItem].id);
        PlayerDataManager.Instance.UpdatePlayerEquipment(currentSelectedTab, currentEquippedList[currentSelectedTab - 1]);
        // Stat ids 1, 2 and 3 are offense, defense and accuracy. For example, previous offense 5
        // and new offense 8 add 3. These parses use int.Parse, so stats must be whole numbers
        // here.
        PlayerDataManager.Instance.UpdatePlayerEquipmentStat(1, int.Parse(currentList[currentSelectedItem].offense) - int.Parse(previous.offense));
        PlayerDataManager.Instance.UpdatePlayerEquipmentStat(2, int.Parse(currentList[currentSelectedItem].defense) - int.Parse(previous.defense));
        PlayerDataManager.Instance.UpdatePlayerEquipmentStat(3, int.Parse(currentList[currentSelectedItem].accuracy) - int.Parse(previous.accuracy));

        // UpdateDisplay turns the equip button into equipped, because the new id is now in
        // currentEquippedList.
        UpdateDisplay();

        lockerRoomManager.uiAudio.OnButtonClicked();
    }

    public void EnterGameShop () {
        // The order matters. The view is shown, the animator is set up, and equipped materials are
        // applied. Then the rotation is saved for ResetRotate, and tab 1 is loaded, which needs
        // the part objects found by LoadCharacterEquipment.
        lockerRoomView.ShowHeader (true);
        lockerRoomView.ShowGameShop (true);
        lockerRoomView.SetGameShopText ();

        //setup character animation
        lockerRoomManager.LoadCharacterAnimator();

        //setup the loading of current equipped on the character
        LoadCharacterEquipment();

        //save the character's rotation here
        characterRotOrigin = myCharacter.transform.rotation;

        //set it as the first tab
        customizationCharacter.GetCurrentJerseyObj();
        LoadItemTab(1);
	}

	public void ExitGameShop() {
        // Reapplies the equipped materials, so an item that was only previewed no longer shows on
        // the character.
        LoadCharacterEquipment();
    }

    /// <summary>
    /// Maps the current tab to a category label and logs one purchase event with it. It is called
    /// only after the currency was deducted.
    /// </summary>
    public void LogPurchasedEquipmentEvent()
    {
        Dictionary<string, string> paramMap = new Dictionary<string, string>();

        if (currentSelectedTab == 1){
            paramMap.Add("Equipment", "Racquet");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), paramMap, false);
        }
        else if(currentSelectedTab == 2){
            paramMap.Add("Equipment", "Jersey");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), paramMap, false);
        }
        else if(currentSelectedTab == 3){
            paramMap.Add("Equipment", "Pants");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), paramMap, false);
        }
        else if (currentSelectedTab == 4){
            paramMap.Add("Equipment", "Shoes");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.Purchase.ToString(), paramMap, false);
        }
        else{
            Debug.Log("Error Equipment Purchase");
        }
    }
}
