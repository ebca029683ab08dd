/*
 * Runs the in-game shop panel that sells energy drinks and supershots for coins. Awake caches
 * scene objects, selects the first tile of each group and hides the panel. ActivateJSPlusPanel and
 * DeactivateJSPlusPanel start a UIController transition that ends in OnTransitionComplete. A tile
 * click goes through JSShopView.InitButton to OnSuperShotPanelSelect or OnEnergyPanelSelect, which
 * set one selection flag. The buy button reads that flag to pick a cost and count and shows a
 * confirm box. On yes it spends coins through CurrencySystemController, adds the items to
 * PlayerDataManager and locks that group's tiles.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class JSShopManager : MonoBehaviour
{
    private AlertMessageController alertMessageController;
    private PlayerDataManager playerDataManager;
    private UIController uiController;
    private JSShopView jSShopView;
    private UIAudio uiAudio;
    private TempUISystem tempUISystem;

    private int mItemNum;
    private int staminaCount;
    private int supershotCount;

    //Display panel of Buy Item
    private GameObject jSPlusPanelObject;
    private GameObject jSPlusCanvasObject;
    private GameObject parentObj;
    GameObject tempObj;
    private bool isJSPlusPanelDisplayed;
    private bool isCanvasExist;
    Canvas jSPlusCanvas;

    private string jSPlusPanelPath = "Prefabs/CoinsAndGolds/";
    private string jSPlusCanvasPath = "Prefabs/Canvas/";

    private static float scaleX = 1.0f;
    private static float scaleY = 1.0f;
    private static float scaleZ = 1.0f;
    private static Vector3 jSPlusScale = new Vector3(scaleX, scaleY, scaleZ);


    private System.Action yesBtnAction;
    private System.Action noBtnAction;
    /// <summary>
    /// Invoked after every finished transition, both when the panel opens and when it closes.
    /// </summary>
    public System.Action completeTransitionAction;

    /// <summary>
    /// One flag per supershot tile. The select handlers leave at most one of them true, and the buy
    /// handler tests them in order 1, 2, 3.
    /// </summary>
    private bool isSupershotBtn1Selected;
    private bool isSupershotBtn2Selected;
    private bool isSupershotBtn3Selected;

    private bool isEnergyBtn1Selected;
    private bool isEnergyBtn2Selected;
    private bool isEnergyBtn3Selected;

    /// <summary>
    /// Cost per tile: 200, 300 and 500 coins for 1, 2 and 3 items. The buy handlers write these
    /// same values again before use.
    /// </summary>
    private int stamina_1_cost = 200;
    private int stamina_2_cost = 300;
    private int stamina_3_cost = 500;

    private int supershot_1_cost = 200;
    private int supershot_2_cost = 300;
    private int supershot_3_cost = 500;

    public Text txtBtnPurchaseEnergy;
    public Text txtBtnPurchaseSupershot;

    public Text txtDesEnergy;
    public Text txtDesSuperShot;

    public Text txtSupershot1;
    public Text txtSupershot2;
    public Text txtSupershot3;

    public Text txtEnergy1;
    public Text txtEnergy2;
    public Text txtEnergy3;


    /// <summary>
    /// Set once a group's purchase is confirmed, and nothing here clears them. While set, the
    /// matching Reset*SelectedButton leaves the highlight objects as they are.
    /// </summary>
    private bool isSupershotPurchased;
    private bool isEnergyPurchased;

    private void Awake()
    {   
        // The panel and its JSShopView are fetched before the panel is deactivated below, because
        // GameObject.Find cannot see inactive objects.
        jsPlus = GameObject.Find("JSPlus");
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        jSShopView = GameObject.Find("JSPlus").GetComponent<JSShopView>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        playerDataManager = PlayerDataManager.Instance;
        alertMessageController = AlertMessageController.Instance;

        // The purchased flags are still false here, so both resets hide all six highlights before
        // tile 1 of each group is selected.
        ResetEnergySelectedButton();
        ResetSupershotSelectedButton();
        OnAwakeEnableSelectAnimation();

        // The panel stays hidden until ActivateJSPlusPanel shows it.
        jsPlus.SetActive(false);
        isDeactivate = false;

    }
    private GameObject jsPlus;
    private bool isDeactivate;
    /// <summary>
    /// Labels are localized and the panel is made active before the opening transition starts, so
    /// the panel is visible while it animates in.
    /// </summary>
    public void ActivateJSPlusPanel()
    {
        SetupText();
        isDeactivate = false;
        jsPlus.SetActive(true);

        OnBtnClick();
        uiAudio.OnUITransition();
        uiController.ActivateUI(true, "JSPlusPanel");
        // OnTransitionComplete runs when the transition ends.
        uiController.AddOnCompleteTransition(OnTransitionComplete);
    }

    public void DeactivateJSPlusPanel()
    {
        // The panel stays active during the closing transition. This flag tells
        // OnTransitionComplete to hide it afterwards.
        isDeactivate = true;
        uiAudio.OnUITransition();
        uiController.ActivateUI(false, "JSPlusPanel");
        uiController.AddOnCompleteTransition(OnTransitionComplete);
    }

    public void OnTransitionComplete()
    {
        // Only a closing transition hides the panel. An opening one just clears the callbacks and
        // fires completeTransitionAction.
        if (isDeactivate)
        {
            jsPlus.SetActive(false);
            isDeactivate = false;
        }
        // Registered callbacks are cleared here, so each Activate or Deactivate call registers its
        // own completion handler again.
        uiController.ClearOnCompleteTrasition();
        if (completeTransitionAction != null) 
        {
            completeTransitionAction();
        }
    }
    /// <summary>
    /// Builds a localized confirmation question and shows it as a CONFIRM message box, with a yes
    /// action that buys and a no action that closes the box.
    /// </summary>
    void OnClickBuyEnergy(int _itemCost, int _staminaCount)
    {
        uiAudio.OnButtonClicked();
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.CONFIRM);
        string yesText = string.Empty;
        yesText = LanguageManager.Instance.GetText("yes");
        string noText = string.Empty;
        noText = LanguageManager.Instance.GetText("no");
        string textToDisplay = string.Empty;
        string itemName_text = string.Empty;
        int _itemCount = 0;
        itemName_text = LanguageManager.Instance.GetText("energy_drink");
        _itemCount = _staminaCount;
        // For tile 2 the text is the description, then 300, the coins word, the "to purchase"
        // text, 2, the energy drink name and a question mark, all joined by single spaces.
        textToDisplay = LanguageManager.Instance.GetText("energy_purchase_description_1") + " " + _itemCost.ToString() + " " + LanguageManager.Instance.GetText("coins") + " " + LanguageManager.Instance.GetText("to purchase") + " " + _itemCount.ToString() + " " + itemName_text + "?";
        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, textToDisplay, yesText, noText, () =>
        {
            // The purchase runs first. Then the energy tiles and buy button are locked, and the
            // flags are cleared, so a later buy click would fall through to the error message.
            BuyStamina(_itemCost, _staminaCount);
            PurchasedEnergyDisableSelectionAnimation();
            DisableEnergyBuyBtn();
            ResetEnergySelectedBool();
        }, () =>
        {
            // No just removes the box and changes no selection or currency.
            alertMessageController.OnNoBtnClickDestroy();
        }, true
        );
    }

    /// <summary>
    /// Mirrors OnClickBuyEnergy for supershots, ending in BuySuperShot and the supershot lock-down
    /// on yes.
    /// </summary>
    void OnClickBuySupershot(int _itemCost, int _supershotCount)
    {
        uiAudio.OnButtonClicked();
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.CONFIRM);
        string yesText = string.Empty;
        yesText = LanguageManager.Instance.GetText("yes");
        string noText = string.Empty;
        noText = LanguageManager.Instance.GetText("no");
        string textToDisplay = string.Empty;
        string itemName_text = string.Empty;
        int _itemCount = 0;
        itemName_text = LanguageManager.Instance.GetText("supershot");
        _itemCount = _supershotCount;
        textToDisplay = LanguageManager.Instance.GetText("energy_purchase_description_1") + " " + _itemCost.ToString() + " " + LanguageManager.Instance.GetText("coins") + " " + LanguageManager.Instance.GetText("to purchase") + " " + _itemCount.ToString() + " " + itemName_text + "?";
        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, textToDisplay, yesText, noText, () =>
        {
            BuySuperShot(_itemCost, _supershotCount);
            PurchasedSupershotDisableSelectionAnimation();
            DisableSupershotBuyBtn();
            ResetSupershotSelectedBool();
        }, () =>
        {
            alertMessageController.OnNoBtnClickDestroy();
        }, true
        );
    }

    /// <summary>
    /// These four methods toggle only the buy buttons' interactable state; tile buttons are locked
    /// separately after a purchase.
    /// </summary>
    public void DisableSupershotBuyBtn()
    {
        jSShopView.SupershotBuyBtn.interactable = false;
    }

    public void DisableEnergyBuyBtn()
    {
        jSShopView.EnergyBuyBtn.interactable = false;
    }

    public void EnableSupershotBuyBtn()
    {
        jSShopView.SupershotBuyBtn.interactable = true;
    }

    public void EnableEnergyBuyBtn()
    {
        jSShopView.EnergyBuyBtn.interactable = true;
    }

    /// <summary>
    /// Default selection: tile 1 of each group is highlighted and flagged, so a buy click works
    /// without the player picking a tile first.
    /// </summary>
    public void OnAwakeEnableSelectAnimation()
    {
        jSShopView.SupershotBtn1Select.SetActive(true);
        jSShopView.EnergyBtn1Select.SetActive(true);
        isSupershotBtn1Selected = true;
        isEnergyBtn1Selected = true;
    }

    /// <summary>
    /// Refreshes every label from LanguageManager each time the panel opens, so labels follow the
    /// current language.
    /// </summary>
    void SetupText()
    {
        txtBtnPurchaseEnergy.text = LanguageManager.Instance.GetText("purchase");
        txtBtnPurchaseSupershot.text = LanguageManager.Instance.GetText("purchase");

        txtDesEnergy.text = LanguageManager.Instance.GetText("jsshop_des_energydrink");
        txtDesSuperShot.text = LanguageManager.Instance.GetText("jsshop_des_supershot");

        txtEnergy1.text = LanguageManager.Instance.GetText("energy_drink");
        txtEnergy2.text = LanguageManager.Instance.GetText("energy_drink");
        txtEnergy3.text = LanguageManager.Instance.GetText("energy_drink");

        txtSupershot1.text = LanguageManager.Instance.GetText("supershot");
        txtSupershot2.text = LanguageManager.Instance.GetText("supershot");
        txtSupershot3.text = LanguageManager.Instance.GetText("supershot");
    }

    /// <summary>
    /// The first true flag decides the pack. Tile 1 gives 200 coins for 1 supershot, tile 2 gives
    /// 300 for 2, and tile 3 gives 500 for 3.
    /// </summary>
    public void OnSupershotBuyBtnClick()
    {
        uiAudio.OnButtonClicked();

        if (isSupershotBtn1Selected)
        {
            supershot_1_cost = 200;
            supershotCount = 1;
            OnClickBuySupershot(supershot_1_cost, supershotCount);

        }
        else if (isSupershotBtn2Selected)
        {
            supershot_2_cost = 300;
            supershotCount = 2;
            OnClickBuySupershot(supershot_2_cost, supershotCount);
        }
        else if (isSupershotBtn3Selected)
        {
            supershot_3_cost = 500;
            supershotCount = 3;
            OnClickBuySupershot(supershot_3_cost, supershotCount);
        }
        else
        {
            // No tile is selected, for example after a purchase cleared the flags, so only an
            // error message is shown.
            alertMessageController.ErrorSelectedMessage();
        }
    }

    /// <summary>
    /// Same mapping as OnSupershotBuyBtnClick, applied to the energy flags and OnClickBuyEnergy.
    /// </summary>
    public void OnEnergyBuyBtnClick()
    {
        uiAudio.OnButtonClicked();

        if (isEnergyBtn1Selected)
        {
            stamina_1_cost = 200;
            staminaCount = 1;
            OnClickBuyEnergy(stamina_1_cost, staminaCount);

        }
        else if (isEnergyBtn2Selected)
        {
            stamina_2_cost = 300;
            staminaCount = 2;
            OnClickBuyEnergy(stamina_2_cost, staminaCount);
        }
        else if (isEnergyBtn3Selected)
        {
            stamina_3_cost = 500;
            staminaCount = 3;
            OnClickBuyEnergy(stamina_3_cost, staminaCount);
        }
        else
        {
            alertMessageController.ErrorSelectedMessage();
        }
    }

    public void OnBtnClick()
    {
        // Keys 1 to 3 are the supershot tiles and keys 4 to 6 are the energy tiles, each calling
        // the group's select handler with its position 1 to 3.
        jSShopView.InitButton(1, () =>
        {
            OnSuperShotPanelSelect(1);
        });

        jSShopView.InitButton(2, () =>
        {
            OnSuperShotPanelSelect(2);
        });

        jSShopView.InitButton(3, () =>
        {
            OnSuperShotPanelSelect(3);
        });

        jSShopView.InitButton(4, () =>
        {
            OnEnergyPanelSelect(1);
        });

        jSShopView.InitButton(5, () =>
        {
            OnEnergyPanelSelect(2);
        });

        jSShopView.InitButton(6, () =>
        {
            OnEnergyPanelSelect(3);
        });
    }

    public void OnSuperShotPanelSelect(int itemNum)
    {
        // Clearing the whole group first keeps exactly one tile selected. The buy button is
        // enabled again only for a valid item number.
        ResetSupershotSelectedButton();
        ResetSupershotSelectedBool();
        DisableSupershotBuyBtn();
        switch (itemNum)
        {
            case 1:
                uiAudio.OnButtonClicked();
                jSShopView.SupershotBtn1Select.SetActive(true);
                isSupershotBtn1Selected = true;
                EnableSupershotBuyBtn();
                break;
            case 2:
                uiAudio.OnButtonClicked();
                jSShopView.SupershotBtn2Select.SetActive(true);
                isSupershotBtn2Selected = true;
                EnableSupershotBuyBtn();
                break;
            case 3:
                uiAudio.OnButtonClicked();
                jSShopView.SupershotBtn3Select.SetActive(true);
                isSupershotBtn3Selected = true;
                EnableSupershotBuyBtn();
                break;
            // An item number outside 1 to 3 leaves no supershot tile selected and the buy button
            // disabled.
            default:
                Debug.Log("invalid notification itempanel type");
                break;
        }
    }//selectpanelnotification

    /// <summary>
    /// Same clear-then-select sequence as OnSuperShotPanelSelect, for the energy tiles.
    /// </summary>
    public void OnEnergyPanelSelect(int itemNum)
    {
        ResetEnergySelectedButton();
        ResetEnergySelectedBool();
        DisableEnergyBuyBtn();

        switch (itemNum)
        {
            case 1:
                uiAudio.OnButtonClicked();
                jSShopView.EnergyBtn1Select.SetActive(true);
                isEnergyBtn1Selected = true;
                EnableEnergyBuyBtn();
                break;
            case 2:
                uiAudio.OnButtonClicked();
                jSShopView.EnergyBtn2Select.SetActive(true);
                isEnergyBtn2Selected = true;
                EnableEnergyBuyBtn();
                break;
            case 3:
                uiAudio.OnButtonClicked();
                jSShopView.EnergyBtn3Select.SetActive(true);
                isEnergyBtn3Selected = true;
                EnableEnergyBuyBtn();
                break;
            default:
                Debug.Log("invalid notification itempanel type");
                break;
        }
    }//selectpanelnotification

    public void ResetSupershotSelectedButton()
    {
        // Once a supershot purchase is confirmed, the highlights are no longer hidden, so the
        // locked group keeps its last highlight state.
        if (!isSupershotPurchased)
        {
            jSShopView.SupershotBtn1Select.SetActive(false);
            jSShopView.SupershotBtn2Select.SetActive(false);
            jSShopView.SupershotBtn3Select.SetActive(false);
        }
    }

    public void ResetEnergySelectedButton()
    {
        if (!isEnergyPurchased)
        {
            jSShopView.EnergyBtn1Select.SetActive(false);
            jSShopView.EnergyBtn2Select.SetActive(false);
            jSShopView.EnergyBtn3Select.SetActive(false);
        }
    }


    /// <summary>
    /// Clears only the selection flags and leaves the highlight objects untouched.
    /// </summary>
    public void ResetSupershotSelectedBool()
    {
        isSupershotBtn1Selected = false;
        isSupershotBtn2Selected = false;
        isSupershotBtn3Selected = false;
    }

    public void ResetEnergySelectedBool()
    {
        isEnergyBtn1Selected = false;
        isEnergyBtn2Selected = false;
        isEnergyBtn3Selected = false;
    }


    /// <summary>
    /// Writes straight to the PlayerDataManager singleton's counter.
    /// </summary>
    public void AddStaminaCount(int count)
    {
        playerDataManager.Stamina += count;
    }

    public void AddSupershotCount(int count)
    {
        playerDataManager.Supershot += count;
    }

    public void BuyStamina(int _value, int _staminaCount)
    {
        // Items are added only when RemoveJSCoin reports success. For example, 300 coins removed
        // grants 2 energy.
        if(CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(_value)) //buy
        {   
            AddStaminaCount(_staminaCount);
        }
    }

    public void BuySuperShot(int _value, int _supershotCount)
    {
        // Same rule as BuyStamina: supershots are added only if the coin removal succeeds.
        if (CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(_value))
        {
            AddSupershotCount(_supershotCount);
        }
    }

    public void PurchasedSupershotDisableSelectionAnimation()
    {
        // Setting this flag also keeps ResetSupershotSelectedButton from hiding highlights
        // afterwards.
        isSupershotPurchased = true;
        if (isSupershotPurchased)
        {
            // Removing the animator controllers stops the tiles' selection animations.
            jSShopView.SupershotBtn1Animator.runtimeAnimatorController = null;
            jSShopView.SupershotBtn2Animator.runtimeAnimatorController = null;
            jSShopView.SupershotBtn3Animator.runtimeAnimatorController = null;

            // Locking the tiles blocks any further selection in this group.
            jSShopView.SupershotBtn1.interactable = false;
            jSShopView.SupershotBtn2.interactable = false;
            jSShopView.SupershotBtn3.interactable = false;

            // Every highlight image is left plain white once animation stops.
            jSShopView.SupershotBtn1SelectImg.color = Color.white;
            jSShopView.SupershotBtn2SelectImg.color = Color.white;
            jSShopView.SupershotBtn3SelectImg.color = Color.white;

        }
        else
        {
            Debug.Log("Not Purchased yet");
        }

    }

    /// <summary>
    /// Same lock-down as the supershot version, applied to the energy tiles.
    /// </summary>
    public void PurchasedEnergyDisableSelectionAnimation()
    {
        isEnergyPurchased = true;
        if (isEnergyPurchased)
        {
            jSShopView.EnergyBtn1Animator.runtimeAnimatorController = null;
            jSShopView.EnergyBtn2Animator.runtimeAnimatorController = null;
            jSShopView.EnergyBtn3Animator.runtimeAnimatorController = null;

            jSShopView.EnergyBtn1.interactable = false;
            jSShopView.EnergyBtn2.interactable = false;
            jSShopView.EnergyBtn3.interactable = false;

            jSShopView.EnergyBtn1SelectImg.color = Color.white;
            jSShopView.EnergyBtn2SelectImg.color = Color.white;
            jSShopView.EnergyBtn3SelectImg.color = Color.white;
        }
        else
        {
            Debug.Log("Not Purchased yet");
        }

    }
}
