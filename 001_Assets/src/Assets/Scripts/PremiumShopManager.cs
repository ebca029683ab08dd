/*
 * Runs a premium shop screen. When it opens, it checks that the network is reachable, asks the IAP
 * manager for the premium product list behind a modal "requesting" dialog, and after a one-second
 * delay builds the view's character tab and four equipment tabs from filtered game data. The view
 * raises purchase events that come back into the click handlers here. Each handler refuses to
 * start while another purchase is in flight and stores the chosen id, so that the success callback
 * can record ownership in the player data.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerTags;
using UnityEngine;

public class PremiumShopManager : MonoBehaviour
{

    [SerializeField]
    private PremiumShopView shopView;

    /// <summary>
    /// Written on every menu switch but never read in this class.
    /// </summary>
    private ShopState previousShopState;

    private ShopState currentShopState;

    /// <summary>
    /// Looked up by scene object name in Awake, so a scene without an object called "UIAudio"
    /// breaks every button handler that plays the click sound.
    /// </summary>
    private UIAudio uiAudio;

    private List<CharacterData> characterList;

    private List<EquipmentDetail> allEqList;

    private List<EquipmentDetail> racketDataList;

    private List<EquipmentDetail> clothesDataList;

    private List<EquipmentDetail> pantDataList;

    private List<EquipmentDetail> shoeDataList;

    /// <summary>
    /// Guards the one-time list building and event subscription in InitPremiumShopProduct, so
    /// reopening the shop neither duplicates items nor subscribes the handlers twice.
    /// </summary>
    private bool hasInit;

    /// <summary>
    /// Blocks OnActivePremiumShopUi from starting a second request while the shop is already open;
    /// cleared on close and when the network check fails.
    /// </summary>
    private bool hasActivated;

    private bool hasItemRequested;

    /// <summary>
    /// True from the moment a purchase request is sent until its success or failure callback runs;
    /// every click handler returns early while it is set.
    /// </summary>
    private bool isPurchasing;

    /// <summary>
    /// Holds the id between the click and the success callback, because the IAP callback receives
    /// only the product, not the game id; reset to 0 afterwards.
    /// </summary>
    private int selectedCharacterId;

    private int selectedEqId;

    /// <summary>
    /// The numeric values double as tab indices for the view (PLAYER is 1, RACKET 2, through SHOE
    /// 5), and OnMenuButtonCliked casts an incoming int back to this enum without a range check.
    /// </summary>
    public enum ShopState
    {
        NONE,
        PLAYER,
        RACKET,
        CLOTHES,
        PANT,
        SHOE
    }

    private void Awake()
    {
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
    }

    private void OnDestroy()
    {
        characterList  = null;
        allEqList      = null;
        racketDataList = null;
        clothesDataList= null;
        pantDataList   = null;
        shoeDataList   = null;
    }

    private void InitPremiumShop()
    {
        // When offline, no request is made and hasActivated is reset, so the next call to
        // OnActivePremiumShopUi tries again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Internet Not Reachable !!!!!");
            hasActivated = false;
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("no_internet_description"),
                LanguageManager.Instance.GetText("ok"),
                string.Empty,
                () => {
                    AlertMessageController.Instance.DestroyMessageBox();
                }
            );
        }
        else
        {
            RequestProductList(IAPType.PremiumItem);
        }
    }

    private void InitPremiumShopProduct(List<IAPProduct> _productList)
    {
        // The lists and view items are built only on the first successful load; later loads reuse
        // them and pass the fresh product list only to the steps below this block.
        if (!hasInit)
        {
            characterList   = new List<CharacterData>();
            racketDataList  = new List<EquipmentDetail>();
            clothesDataList = new List<EquipmentDetail>();
            pantDataList    = new List<EquipmentDetail>();
            shoeDataList    = new List<EquipmentDetail>();
            allEqList       = new List<EquipmentDetail>(EquipmentManager.instance.InitCompleteEquipmentList());

            // purchaseMethod is parsed as an integer, and only entries whose value is 30 or more
            // go into the premium lists; for example "25" is skipped and "30" is kept.
            EquipmentManager.instance.InitEquipmentListByType("Racquet").ForEach((EquipmentDetail s) => {
                if (int.Parse(s.purchaseMethod) >= 30)
                    racketDataList.Add(s);
            });
            EquipmentManager.instance.InitEquipmentListByType("Clothes").ForEach((EquipmentDetail s) => {
                if (int.Parse(s.purchaseMethod) >= 30)
                    clothesDataList.Add(s);
            });
            EquipmentManager.instance.InitEquipmentListByType("Pants").ForEach((EquipmentDetail s) => {
                if (int.Parse(s.purchaseMethod) >= 30)
                    pantDataList.Add(s);
            });
            EquipmentManager.instance.InitEquipmentListByType("Shoes").ForEach((EquipmentDetail s) => {
                if (int.Parse(s.purchaseMethod) >= 30)
                    shoeDataList.Add(s);
            });

            // Only characters from two specific Country values are sold here; the offer, ownership
            // and unlock logic below all work on this filtered list.
            DataManager.Instance.GetCharacterDataList().ForEach((CharacterData s) => {
                if (s.Country == Country.LI_NING_1 || s.Country == Country.LI_NING_2)
                    characterList.Add(s);
            });
            currentShopState = ShopState.PLAYER;
            shopView.GenerateCharacter(characterList, _productList);
            shopView.GenerateShopItem((int)ShopState.RACKET, racketDataList, _productList);
            shopView.GenerateShopItem((int)ShopState.CLOTHES, clothesDataList, _productList);
            shopView.GenerateShopItem((int)ShopState.PANT, pantDataList, _productList);
            shopView.GenerateShopItem((int)ShopState.SHOE, shoeDataList, _productList);
            // All tabs are hidden first, so that only the PLAYER tab set just above is visible
            // when the shop first appears.
            shopView.DeactiveAllShop();
            shopView.ActiveSelectedShop((int)currentShopState);
            shopView.OnPurchaseOffer += OnCharacterOfferPurchaseButtonClicked;
            shopView.OnCharacterPurchased += OnCharacterPurchaseButtonClicked;
            shopView.OnEQPurchased += OnEQPurchaseButtonClicked;
            hasInit = true;
        }

        shopView.ActiveUi(true);

        // The bundle offer page is shown only when none of the shop's characters is unlocked yet;
        // owning even one hides it.
        bool hasPurchased = false;
        characterList.ForEach(s => {
            if (PlayerDataManager.Instance.unlockedCharacterList.Contains(s.ID))
                hasPurchased = true;
        });
        shopView.ActiveOfferPage(hasPurchased ? false : true);
    }

    private void RequestProductList(IAPType _type)
    {
        AlertMessageController.Instance.InstantiateMessageBox(
            AlertMessageController.MESSAGE_TYPE.DIALOG,
            LanguageManager.Instance.GetText("requesting_description"), string.Empty, string.Empty);
        IAPManager.Instance.GetIAPProductList(_type, RequestProductComplete, RequestProductFailed);
    }

    private void RequestProductComplete(List<IAPProduct> _productList)
    {
        // The object is activated but parked at (999, 999) so it stays out of view during the
        // one-second wait, then moved back to the origin in WaitForRequesting.
        gameObject.SetActive(true);
        gameObject.transform.position = new Vector3(999f, 999f, 0f);
        // Started by name with the product list as its single argument, so renaming the coroutine
        // silently breaks the flow.
        StartCoroutine("WaitForRequesting", _productList);
    }

    private IEnumerator WaitForRequesting(List<IAPProduct> _productList)
    {
        yield return new WaitForSeconds(1f);
        // The "requesting" dialog from RequestProductList stays on screen for this second and is
        // removed only here.
        hasItemRequested = true;
        Debug.Log("IAP product load successful !!!");
        AlertMessageController.Instance.DestroyMessageBox();
        gameObject.transform.position = Vector3.zero;
        InitPremiumShopProduct(_productList);
    }

    private void RequestProductFailed(string _error)
    {
        AlertMessageController.Instance.DestroyMessageBox();
        AlertMessageController.Instance.InstantiateMessageBox(
            AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_failure_description"),
            "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
            }
        );
        hasItemRequested = false;
    }

    /// <summary>
    /// Entry point for opening the shop; repeated calls while it is active do nothing.
    /// </summary>
    public void OnActivePremiumShopUi()
    {
        if (hasActivated)
            return;
        hasActivated = true;
        InitPremiumShop();
    }

    public void OnDeactivePremiumShopUi()
    {
        uiAudio.OnButtonClicked();
        hasActivated = false;
        shopView.ActiveUi(false);
    }

    /// <summary>
    /// _type is the numeric ShopState value bound on the menu button.
    /// </summary>
    public void OnMenuButtonCliked(int _type)
    {
        uiAudio.OnButtonClicked();
        previousShopState = currentShopState;
        currentShopState = (ShopState)_type;
        shopView.ActiveSelectedShop(_type);
    }

    public void OnCharacterOfferPurchaseButtonClicked()
    {
        uiAudio.OnButtonClicked();
        if (isPurchasing)
            return;
        // Same ownership test as in InitPremiumShopProduct: if any one shop character is already
        // unlocked, the bundle is refused.
        bool hasPurchased = false;
        characterList.ForEach(s => {
            if(PlayerDataManager.Instance.unlockedCharacterList.Contains(s.ID))
                hasPurchased = true;
        });
        if (hasPurchased)
        {
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"),
                "OK",
                string.Empty,
                () => {
                    AlertMessageController.Instance.DestroyMessageBox();
                }
            );
        }
        else
        {
            isPurchasing = true;
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.DIALOG,
                LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty, string.Empty
            );
            // The bundle uses a fixed product id rather than one supplied by the view, and its
            // success handler unlocks every character in characterList.
            IAPManager.Instance.PurchaseProduct("jumpsmash15.characterall", OnPurchaseAllCharacterSuccessful, OnPurchaseFailed);
        }
    }

    public void OnCharacterPurchaseButtonClicked(int _id, string _productId)
    {
        uiAudio.OnButtonClicked();
        if (isPurchasing)
            return;
        if (PlayerDataManager.Instance.unlockedCharacterList.Contains(_id))
        {
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"),
                "OK",
                string.Empty,
                () => {
                    AlertMessageController.Instance.DestroyMessageBox();
                }
            );
        }
        else
        {
            // An id of 0 is treated as "nothing selected" and starts no purchase; this matches the
            // value the success callback resets to.
            if(_id == 0)
                return;

            isPurchasing = true;
            selectedCharacterId = _id;
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.DIALOG,
                LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty, string.Empty
            );
            IAPManager.Instance.PurchaseProduct(_productId, OnPurchaseCharacterSuccessful, OnPurchaseFailed);
        }
    }

    public void OnEQPurchaseButtonClicked(int _id, string _productId)
    {
        uiAudio.OnButtonClicked();
        if (isPurchasing)
            return;
        // Equipment ownership is checked against purchasedItemList, not the character list.
        if (PlayerDataManager.Instance.purchasedItemList.Contains(_id))
        {
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"),
                "OK",
                string.Empty,
                () => {
                    AlertMessageController.Instance.DestroyMessageBox();
                }
            );
        }
        else
        {
            if(_id == 0)
                return;

            isPurchasing = true;
            selectedEqId = _id;
            AlertMessageController.Instance.InstantiateMessageBox(
                AlertMessageController.MESSAGE_TYPE.DIALOG,
                LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty, string.Empty
            );
            IAPManager.Instance.PurchaseProduct(_productId, OnPurchaseEQSuccessful, OnPurchaseFailed);
        }
    }

    private void OnPurchaseAllCharacterSuccessful(IAPProduct product)
    {   
        // The "processing" dialog is removed first, and the result popup is delayed 0.1 seconds
        // through Invoke, so the two message boxes are never up at the same time.
        AlertMessageController.Instance.DestroyMessageBox();
        // Of the purchase handlers, only this one logs an analytics event.
        SetPurchaseAnalytic(product.productID);
        Invoke("PurchaseSuccessPop",0.1f);
        shopView.LockAllCharacterButton();
        shopView.OnCancelOffer();
        // Every character in the filtered shop list is unlocked, whether or not it was owned
        // before.
        characterList.ForEach(s => {
            PlayerDataManager.Instance.AddUnlockedCharacterData(s.ID);
        });
        // Cleared last, after the unlocks, so no new purchase can start while the player data is
        // being updated.
        isPurchasing = false;
    }

    private void OnPurchaseCharacterSuccessful(IAPProduct product)
    {   
        AlertMessageController.Instance.DestroyMessageBox();
        Invoke("PurchaseSuccessPop",0.1f);
        PlayerDataManager.Instance.AddUnlockedCharacterData(selectedCharacterId);
        selectedCharacterId = 0;
        isPurchasing = false;
    }

    private void OnPurchaseEQSuccessful(IAPProduct product)
    {   
        AlertMessageController.Instance.DestroyMessageBox();
        Invoke("PurchaseSuccessPop",0.1f);
        PlayerDataManager.Instance.AddPurchasedItemData(selectedEqId);
        selectedEqId = 0;
        isPurchasing = false;
    }

    private void OnPurchaseFailed(string _txt)
    {   
        AlertMessageController.Instance.DestroyMessageBox();
        // Failure takes the same delayed-popup route as success, and isPurchasing is cleared so
        // the player can retry at once.
        Invoke("PurchaseFailedPop",0.1f);
        isPurchasing = false;
    }

    /// <summary>
    /// Runs through Invoke after every successful purchase, the bundle included, and marks the
    /// currently selected button in the view as locked before confirming.
    /// </summary>
    private void PurchaseSuccessPop()
    {
        shopView.LockSelectedButton();
        AlertMessageController.Instance.InstantiateMessageBox(
            AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_successful_description"),
            "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
            }
        );
    }

    private void PurchaseFailedPop()
    {   
        AlertMessageController.Instance.InstantiateMessageBox(
            AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_failure_description"),
            "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
            }
        );
    }

    /// <summary>
    /// Reports the second dot-separated part of the product id; for example "a.b.c" logs "b" under
    /// the key "PremiumItem". An empty id logs nothing.
    /// </summary>
    private void SetPurchaseAnalytic(string _productID)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        if (_productID != string.Empty)
        {
            string[] id = _productID.Split('.');
            Debug.Log(id[1]);
            param.Add("PremiumItem", id[1]);
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), param);
        }
    }
}
