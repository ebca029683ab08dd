/*
 * Drives a premium shop screen with five tabs: players, rackets, clothes, pants and shoes. Awake
 * finds labels, tab panels and scroll containers by fixed scene paths, fills in localized text,
 * hides the screen and loads the two box prefabs. A caller then fills the tabs through
 * GenerateCharacter and GenerateShopItem, passing data lists and store product lists. Each box
 * either shows the owned text or gets a buy button that records itself in selectedButton and
 * raises OnCharacterPurchased or OnEQPurchased. Once a purchase completes, the caller calls
 * LockSelectedButton or LockAllCharacterButton to mark boxes as owned.
 */
using UnityEngine;
using System.Collections.Generic; // For lists
using UnityEngine.UI;
using System.Linq;  // For First and Contains

public class PremiumShopView : MonoBehaviour
{
	private UIController uiController;
	private UIAudio uiAudio;
    /// <summary>
    /// Stat value colors used by TextColorChange: colorPlus for positive values and colorMinus for
    /// negative ones; a zero value keeps the label's existing color.
    /// </summary>
    readonly Color32 colorPlus = new Color32(0, 204, 255, 255);
    readonly Color32 colorMinus = new Color32(255, 146, 59, 255);
    private GameObject shopObj;

	/// <summary>
	/// ActiveSelectedShop sets previous_shop and current_shop to the same panel, so previous_shop
	/// is simply the panel to hide on the next tab switch.
	/// </summary>
	private GameObject previous_shop;
    private GameObject current_shop;
    private GameObject shop_player;
	private GameObject shop_player_offer;
    private GameObject shop_racket;
    private GameObject shop_clothes;
    private GameObject shop_pant;
    private GameObject shop_shoe;

	// text
	private Text txtBack;
    private Text txtTitle;



    private GameObject glowingObj;
    private GameObject txtObject;
    private Text txtPlayer;
    private Text txtRacket;
    private Text txtClothes;
    private Text txtPant;
    private Text txtShoe;

    private Text txtDesPlayer;
    private Text txtDesRacket;
    private Text txtDesClothes;
    private Text txtDesPant;
    private Text txtDesShoe;

    private Text txtOfferCharacterPrice;

    /// <summary>
    /// Gathers the buy button of every generated character box, owned or not, so
    /// LockAllCharacterButton can reach them all; entries build up over repeated GenerateCharacter
    /// calls.
    /// </summary>
    private List<Button> allCharacterButton = new List<Button>();

    private GameObject equipmentBoxObject;
    private GameObject characterBoxObject;
    private GameObject characterContainer;
    private GameObject racketContainer;
    private GameObject clothesContainer;
    private GameObject pantContainer;
    private GameObject shoeContainer;

    /// <summary>
    /// Raised from buy button clicks with the item or character id and the store product identifier
    /// for that id.
    /// </summary>
    public System.Action<int, string> OnEQPurchased;
    public System.Action<int, string> OnCharacterPurchased;
    public System.Action OnPurchaseOffer;
    /// <summary>
    /// Holds the last clicked buy button until LockSelectedButton marks it owned and clears it.
    /// </summary>
    private Button selectedButton;

    #region View Setup
    /// <summary>
    /// Every lookup below uses GameObject.Find, which only returns active objects, so the whole
    /// ShopUi hierarchy must be active when Awake runs.
    /// </summary>
    private void Awake()
	{
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		uiController = GameObject.Find("ShopUiController").GetComponent<UIController>();

		shopObj = gameObject;

        // init text and set text here
        txtBack = GameObject.Find("ShopUi/TitleBanner/TxtBack").GetComponent<Text>();
        // Each label found here gets its localized text once; the texts are not refreshed
        // afterwards.
        txtBack.text = LanguageManager.Instance.GetText("back");

        txtTitle = GameObject.Find("ShopUi/TitleBanner/TxtTitle").GetComponent<Text>();
        txtTitle.text = LanguageManager.Instance.GetText("ps_title");

        txtPlayer = GameObject.Find("ShopUi/SubMenu_Bar/SubMenu_Btn/Player_Btn").GetComponent<Text>();
        txtPlayer.text =  LanguageManager.Instance.GetText("ps_bar_player");

        txtRacket = GameObject.Find("ShopUi/SubMenu_Bar/SubMenu_Btn/Racquet_Btn").GetComponent<Text>();
        txtRacket.text = LanguageManager.Instance.GetText("ps_bar_racket");

        txtClothes = GameObject.Find("ShopUi/SubMenu_Bar/SubMenu_Btn/Clothes_Btn").GetComponent<Text>();
        txtClothes.text = LanguageManager.Instance.GetText("ps_bar_clothes");

        txtPant = GameObject.Find("ShopUi/SubMenu_Bar/SubMenu_Btn/Pants_Btn").GetComponent<Text>();
        txtPant.text = LanguageManager.Instance.GetText("ps_bar_pant");

        txtShoe = GameObject.Find("ShopUi/SubMenu_Bar/SubMenu_Btn/Shoes_Btn").GetComponent<Text>();
        txtShoe.text = LanguageManager.Instance.GetText("ps_bar_shoe");



        txtDesPlayer = GameObject.Find("ShopUi/Base-Player-bg/TxtDescription").GetComponent<Text>();
        // The player description gets only its own text plus a newline, while the four equipment
        // tabs also append the shared ps_description_equip text.
        txtDesPlayer.text = LanguageManager.Instance.GetText("ps_description_player") + "\n";

        txtDesRacket = GameObject.Find("ShopUi/Base-Racket-bg/TxtDescription").GetComponent<Text>();
        txtDesRacket.text = LanguageManager.Instance.GetText("ps_description_racket") + "\n" + LanguageManager.Instance.GetText("ps_description_equip");

        txtDesClothes = GameObject.Find("ShopUi/Base-Clothes-bg/TxtDescription").GetComponent<Text>();
        txtDesClothes.text = LanguageManager.Instance.GetText("ps_description_clothes") + "\n" + LanguageManager.Instance.GetText("ps_description_equip");

        txtDesPant = GameObject.Find("ShopUi/Base-Pant-bg/TxtDescription").GetComponent<Text>();
        txtDesPant.text = LanguageManager.Instance.GetText("ps_description_pant") + "\n" + LanguageManager.Instance.GetText("ps_description_equip");

        txtDesShoe = GameObject.Find("ShopUi/Base-Shoe-bg/TxtDescription").GetComponent<Text>();
        txtDesShoe.text = LanguageManager.Instance.GetText("ps_description_shoe") + "\n" + LanguageManager.Instance.GetText("ps_description_equip");



        // init ui
        characterContainer = GameObject.Find("ShopUi/Base-Player-bg/Player-Box-List/Scroll-List");
        // These Scroll-List objects are the parents for generated boxes, and their heights are
        // resized to fit the item count.
        racketContainer = GameObject.Find("ShopUi/Base-Racket-bg/Item-Box-List/Scroll-List");
        clothesContainer = GameObject.Find("ShopUi/Base-Clothes-bg/Item-Box-List/Scroll-List");
        pantContainer = GameObject.Find("ShopUi/Base-Pant-bg/Item-Box-List/Scroll-List");
        shoeContainer = GameObject.Find("ShopUi/Base-Shoe-bg/Item-Box-List/Scroll-List");

        shop_player = GameObject.Find("ShopUi/Base-Player-bg");
        shop_player_offer = GameObject.Find("ShopUi/Base-Player-bg/Player-Offer");
        shop_racket = GameObject.Find("ShopUi/Base-Racket-bg");
        shop_clothes = GameObject.Find("ShopUi/Base-Clothes-bg");
        shop_pant = GameObject.Find("ShopUi/Base-Pant-bg");
        shop_shoe = GameObject.Find("ShopUi/Base-Shoe-bg");

        glowingObj = GameObject.Find("ShopUi/SubMenu_Bar/Glow_Bar_Img");
        txtOfferCharacterPrice = GameObject.Find("ShopUi/Base-Player-bg/Player-Offer/BtnPurchase/Text").GetComponent<Text>();


        // Hidden only after all the Find calls above, since Find would no longer see children of
        // an inactive object.
        shopObj.SetActive(false);

        // load intance objects
        equipmentBoxObject = Resources.Load<GameObject>("Prefabs/PremiumShop/PremiumShopItemBox");
        characterBoxObject = Resources.Load<GameObject>("Prefabs/PremiumShop/PremiumShopCharacter");
    }


	/// <summary>
	/// Drops the cached references when the component is destroyed.
	/// </summary>
	void OnDestroy()
	{
        
        txtBack = null;
        txtTitle = null;

        txtPlayer = null;
        txtClothes = null;
        txtPant = null;
        txtShoe = null;

        txtDesPlayer = null;
        txtDesRacket = null;
        txtDesClothes = null;
        txtDesPant = null;
        txtDesShoe = null;

        shop_player = null;
        shop_racket = null;
        shop_clothes = null;
        shop_pant = null;
        shop_shoe = null;

        racketContainer = null;
        clothesContainer = null;
        pantContainer = null;
        shoeContainer = null;

        shopObj = null;

        equipmentBoxObject = null;

    }


	/// <summary>
	/// When shown, the screen is placed at its parent's origin; when hidden, it is also moved up by
	/// one screen height.
	/// </summary>
	public void ActiveUi(bool _control)
	{
        shopObj.SetActive(_control);

        shopObj.transform.localPosition = _control ? Vector3.zero : new Vector3(0, (float)Screen.height, 0);

    }

	/// <summary>
	/// Hides all five tab panels but leaves previous_shop and current_shop as they were.
	/// </summary>
	public void DeactiveAllShop()
	{
		shop_player.SetActive(false);
		shop_racket.SetActive(false);
		shop_clothes.SetActive(false);
		shop_pant.SetActive(false);
		shop_shoe.SetActive(false);
	}

	/// <summary>
	/// _type picks the tab: 1 player, 2 racket, 3 clothes, 4 pant, 5 shoe; the panel shown before
	/// is hidden first.
	/// </summary>
	public void ActiveSelectedShop(int _type)
	{
		if (previous_shop != null)
		{
			previous_shop.SetActive(false);
		}

		switch (_type)
		{
		case 1:
				previous_shop = shop_player;
				current_shop = shop_player;
				txtObject = txtPlayer.gameObject;
			break;

		case 2:
				previous_shop = shop_racket;
				current_shop = shop_racket;
				txtObject = txtRacket.gameObject;
			break;

		case 3:
				previous_shop = shop_clothes;
				current_shop = shop_clothes;
				txtObject = txtClothes.gameObject;
			break;

		case 4:
				previous_shop = shop_pant;
				current_shop = shop_pant;
				txtObject = txtPant.gameObject;
			break;

		case 5:
				previous_shop = shop_shoe;
				current_shop = shop_shoe;
				txtObject = txtShoe.gameObject;
			break;
		}

		current_shop.SetActive(true);

        // Moves the glow bar to the selected tab label's x position and keeps the bar's own y.
        glowingObj.transform.localPosition = new Vector3(txtObject.transform.localPosition.x,
                                                  glowingObj.transform.localPosition.y, 0);

	}

    #endregion
    #region Item Shop Generation
    /// <summary>
    /// Uses the same tab numbering as ActiveSelectedShop; type 1 does nothing here because
    /// characters are built by GenerateCharacter.
    /// </summary>
    public void GenerateShopItem(int _type, List<EquipmentDetail> _dataList, List<IAPProduct> _productList)
    {
        switch (_type)
        {
            case 1:
                break;
            case 2: GenerateShopItem(racketContainer, _dataList, _productList);
                break;
            case 3: GenerateShopItem(clothesContainer, _dataList, _productList);
                break;
            case 4: GenerateShopItem(pantContainer, _dataList, _productList);
                break;
            case 5: GenerateShopItem(shoeContainer, _dataList, _productList);
                break;
        }
    }

    public void GenerateCharacter(List<CharacterData> _dataList, List<IAPProduct> _productList)
    {
        // Sizes the list for three columns of 220-high boxes with a 10 gap; for 7 characters, 7/3
        // is 2 in integer division, so the height is (2+1)*220 + 2*10 = 680.
        characterContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(characterContainer.GetComponent<RectTransform>().sizeDelta.x,
           (_dataList.Count / 3 + 1) * 220 + (_dataList.Count / 3 * 10)); // ((itemCount / maxColumns )+ emptyCoumns) * prefabHeight + offset

        // First requires the product list to hold a product with this identifier for the offer
        // price; if none does, it throws and no boxes are built.
        txtOfferCharacterPrice.text = LanguageManager.Instance.GetText("ps_offer") + " " + _productList.First(s => s.productID.Equals("jumpsmash15.characterall")).price;

        // These checks only log a message; execution carries on to the loop below.
        if (_dataList == null || _dataList.Count == 0)
        {
            Debug.Log("DATA LIST = NULL");
        }
      
        if (_productList == null || _productList.Count == 0)
        {
            Debug.Log("PRODUCT LIST = NULL");
        }

        // Each character box has icon children named (33+i)+"-bg" for i from 0 to the character
        // count minus one, and only the one whose number equals the character's ID stays active.
        int counter = _dataList.Count;

        _dataList.ForEach(s =>
        {
            var obj = (GameObject)Instantiate(characterBoxObject, Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(characterContainer.transform, false);
            obj.transform.Find("TxtCharacterName").GetComponent<Text>().text = s.FullName;

            var iconList = new List<GameObject>();

            for (int i = 0; i < counter; i++)
            {
                // Example: with 3 characters the box holds "33-bg", "34-bg" and "35-bg", and a
                // character with ID 34 shows only "34-bg"; a missing child makes Find return null
                // and .gameObject throw.
                iconList.Add(obj.transform.Find((33 + i) + "-bg").gameObject);

                // set icon images
                int offset = 33 + i;
                iconList[i].SetActive((((offset) == s.ID) ? true : false));
            }


            // Added before the ownership check, so buttons of already owned characters are in the
            // list too.
            allCharacterButton.Add(obj.transform.Find("BtnBuy").GetComponent<Button>());

            var productId = IAPManager.Instance.GetProductIdentifierByValue(s.ID);


            // set to gray and .. for disabling button
            if (PlayerDataManager.Instance.unlockedCharacterList.Contains(s.ID))
            {
                // char already unlocked
                obj.transform.Find("BtnBuy").GetComponent<Button>().interactable = false;
                // An owned character gets a disabled button showing the owned text, and no click
                // listener.
                obj.transform.Find("BtnBuy").Find("Price").GetComponent<Text>().text = LanguageManager.Instance.GetText("product_owned");

            }
            else
            {
                // charater not unlocked yet 
                obj.transform.Find("BtnBuy").GetComponent<Button>().onClick.AddListener(delegate
                {
                    // The lambda captures this box's obj and s, so each button reports its own
                    // character; the button is remembered so LockSelectedButton can lock it once
                    // the purchase succeeds.
                    selectedButton = obj.transform.Find("BtnBuy").GetComponent<Button>();
                    if (OnCharacterPurchased != null)
                    {
                        OnCharacterPurchased(s.ID, productId);
                    }
                });

                // The price label takes the price of each product whose identifier matches; if
                // none matches, the prefab's own label text stays.
                _productList.ForEach(a =>
                {
                    if (a.productID.Equals(productId))
                    {
                        obj.transform.Find("BtnBuy").Find("Price").GetComponent<Text>().text = a.price;

                    }

                });               
            }

        });

    }

    /// <summary>
    /// Same sizing rule as for characters, but with four columns of 276-high boxes; for 9 items,
    /// 9/4 is 2, so the height is 3*276 + 2*10 = 848.
    /// </summary>
    private void GenerateShopItem(GameObject _container, List<EquipmentDetail> _dataList, List<IAPProduct> _productList)
    {
        _container.GetComponent<RectTransform>().sizeDelta = new Vector2(_container.GetComponent<RectTransform>().sizeDelta.x,
           (_dataList.Count / 4 + 1) * 276 + (_dataList.Count / 4 * 10)); // ((itemCount / maxColumns )+ emptyCoumns) * prefabHeight + offset


        // Builds one box per equipment entry; its name, three stat labels, icon and buy button are
        // filled from that entry.
        _dataList.ForEach(s =>
        {
            

            var obj = (GameObject)Instantiate(equipmentBoxObject, Vector3.zero, Quaternion.identity);
            obj.transform.SetParent(_container.transform, false);

            // set all text here
            obj.transform.Find("TxtItemName").GetComponent<Text>().text = s.name;
			
			// set text for stats
			obj.transform.Find("TxtOff").GetComponent<Text>().text = LanguageManager.Instance.GetText("ps_stat_off");
			obj.transform.Find("TxtDef").GetComponent<Text>().text = LanguageManager.Instance.GetText("ps_stat_def");
			obj.transform.Find("TxtAcc").GetComponent<Text>().text = LanguageManager.Instance.GetText("ps_stat_acc");
			
			// The stat strings go through float.Parse, which uses the current culture and throws
			// FormatException on text it cannot read.
			TextColorChange(obj.transform.Find("TxtOff").transform.Find("TxtValue").GetComponent<Text>(), float.Parse(s.offense));
            TextColorChange(obj.transform.Find("TxtDef").transform.Find("TxtValue").GetComponent<Text>(), float.Parse(s.defense));
            TextColorChange(obj.transform.Find("TxtAcc").transform.Find("TxtValue").GetComponent<Text>(), float.Parse(s.accuracy));

            // s.path is a Resources path to an icon prefab, which is placed 40 units above the box
            // center at 150 by 150; the prefab must have a RectTransform.
            var asset = Resources.Load<GameObject>(s.path);
            var assetObj = (GameObject)Instantiate(asset, Vector3.zero, Quaternion.identity);
            assetObj.transform.SetParent(obj.transform, false);
            assetObj.transform.localPosition = new Vector3(0, 40, 0);
            assetObj.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);

            // find correct product for item
            var productId = IAPManager.Instance.GetProductIdentifierByValue(int.Parse(s.id));
            // First throws if no product has this identifier, so every equipment id needs a
            // matching store product or generation stops at that item.
            var product = _productList.First(p => p.productID.Equals(productId));

            // set to gray and .. for disabling button
            if (PlayerDataManager.Instance.purchasedItemList.Contains(int.Parse(s.id)))
            {
                // item already unlocked
                obj.transform.Find("BtnBuy").GetComponent<Button>().interactable = false;
                // Ownership is checked by the parsed numeric id against purchasedItemList; owned
                // items get a disabled button and no listener.
                obj.transform.Find("BtnBuy").Find("Price").GetComponent<Text>().text = LanguageManager.Instance.GetText("product_owned");
            }
            else
            {
                // item not unlocked yet // add listener
                obj.transform.Find("BtnBuy").GetComponent<Button>().onClick.AddListener(delegate
                {
                   
                    // As with characters, the clicked button is remembered so it can be locked
                    // after the purchase completes.
                    selectedButton = obj.transform.Find("BtnBuy").GetComponent<Button>();
                   

                    if (OnEQPurchased != null)
                    {
                        OnEQPurchased(int.Parse(s.id), productId);
                    }

                    
                });
                _productList.ForEach( a =>
                {
                    if (a.productID.Equals(productId))
                    {
                        obj.transform.Find("BtnBuy").Find("Price").GetComponent<Text>().text = a.price;
                    }

                });
               
            }

            product = null;
        });

    }

#endregion
    void TextColorChange(Text _txtObj, float _value)
    {
        // Example: 2.5 shows "+ 2.5" in colorPlus, -3 shows "- 3" in colorMinus, and 0 shows "0"
        // with the color left unchanged.
        if (_value > 0)
        {
            _txtObj.color = colorPlus;
            _txtObj.text = "+ " + _value.ToString();
        }
        else if (_value < 0)
        {
            _txtObj.color = colorMinus;
            _txtObj.text = "- " + Mathf.Abs(_value).ToString();
        }
        else
        {
            _txtObj.text = _value.ToString();
        }
    }

	// ON OFFER EVENT AREA #########################
	public void OnPurchaseoffer()
	{
		// Passes the offer purchase on to the subscriber, if any, and does nothing else itself.
		if (OnPurchaseOffer != null)
		{
			OnPurchaseOffer();
		}
	}

	public void OnCancelOffer()
	{
		// Cancelling only hides the offer panel; the player tab behind it stays open.
		ActiveOfferPage(false);
	}

	public void ActiveOfferPage(bool _control)
	{
		// The offer panel is a child of the player panel, so it only shows while the player tab is
		// active.
		shop_player_offer.SetActive(_control);
	}


	// after user bought player -> lock interactable of selectedButton
	public void LockSelectedButton()
	{
		// Does nothing if no buy button was clicked since the last lock; clearing the field
		// afterwards makes a second call a no-op.
		if (selectedButton != null)
		{
			selectedButton.interactable = false;
			selectedButton.transform.Find("Price").GetComponent<Text>().text = LanguageManager.Instance.GetText("product_owned");

		    selectedButton = null;
        }
	}

	// after user bought player -> lock interactable of all for unlocking all characters
	public void LockAllCharacterButton()
	{
		
		// Marks every character button generated so far as owned, including ones that were already
		// owned.
		allCharacterButton.ForEach(s =>
		{
			s.interactable = false;
			s.transform.Find("Price").GetComponent<Text>().text = LanguageManager.Instance.GetText("product_owned");
		});
	}


}
