/*
 * Keeps displayed copies of coins, gold and energy that follow the values stored in
 * PlayerDataManager, and pushes them to CurrencySystemView every frame. Spending and earning
 * change the stored value first, then tween the displayed copy toward it over 0.3 s, log a
 * bucketed analytics event and may show a delayed alert. Energy regenerates by 2 per 900 s
 * cooldown while below MaxEnergy; at start, the time since the last logout both grants offline
 * energy and shortens the first cooldown. Awake resolves the view, the UI controller and the
 * singletons, and Start then hides the top banner until ActivateTopBanner shows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CurrencySystemManager : MonoBehaviour
{
    #region CLASS_VARIABLES   
    #region CLASS_VARIABLES_USAGE
    private CurrencySystemView currencyView;
    private JSShopManager jSShopManager;
    private PlayerDataManager playerDataManager;
    private AlertMessageController alertMessageController;
    private UIController topBannerUIController;
    private UIAudio uiAudio;

    /// <summary>
    /// Lets Start show the counters once before the first Update; only DisplayCurrencyView sets it.
    /// </summary>
    private bool isCurrencyViewDisplayed = false;

    private Canvas topBannerCanvas;
    private GameObject parentObj;
    private GameObject tempObj;

    /// <summary>
    /// Callback handed to every alert box as its button action; Awake seeds it with
    /// OnNoBtnClickDestroy and ClearBtnAction restores that single handler.
    /// </summary>
    public System.Action BtnAction;
    /// <summary>
    /// Invoked at the end of each top banner transition, if set.
    /// </summary>
    public System.Action completeTransitionAction;

    /* Refill Timer Variables */
    //current time
    private DateTime currentTime = DateTime.Now;
    /// <summary>
    /// Seconds until the first energy refill, 900 by default; SetEnergyRefillTimerOnStart reduces
    /// it by the time already spent offline.
    /// </summary>
    private double CDTimeValue = 900f;

    //base
    private DateTime? energyRefillTime;
    private TimeSpan energyRefillTimeSpan;

    //last known time
    private DateTime previousKnownTime;
    private int comparedTime;
    private TimeSpan differenceTotalTime;

    // cooldown timer
    private TimeSpan initialCDTime;
    private TimeSpan currentCDTime;

    // remaining timer
    private TimeSpan initialRemainingTime;
    private TimeSpan currentRemainingTime;
    /// <summary>
    /// Seconds since the last logout, and below it that figure modulo the cooldown, both filled by
    /// SetEnergyRefillTimerOnStart.
    /// </summary>
    private double totalDifferenceTime;
    private double remainingDifferenceTime;
    /// <summary>
    /// Full cooldown length in seconds (15 minutes); every fresh refill timer and the offline
    /// energy rate use it.
    /// </summary>
    private static double fixedCDTimeValue = 900f;

    // last energy time
    private TimeSpan lastEnergyTime;

    //text string
    private string countdownTimerText;
    /// <summary>
    /// mm:ss time left until the next refill, written by CheckIfEnergyWaitTimerOver and passed to
    /// the view by CheckEnergy.
    /// </summary>
    private string timerCountdownText;

    //Currency
    private int jSCoin;
    /// <summary>
    /// Displayed gold; like jSCoin above it, it trails the stored value while a tween runs and is
    /// the balance RemoveJSGold checks a price against.
    /// </summary>
    private int jSGold;
    /// <summary>
    /// Displayed energy; AddEnergy and CheckEnergy compare it with MaxEnergy, and ChangeEnergy
    /// moves it during a tween.
    /// </summary>
    private int Energy;
    private int maxEnergy;

    //Displaying success text
    private string successText;
    #endregion

    #region CLASS_VARIABLES_DEVELOPER_MODE
    /// <summary>
    /// When true, MinusEnergy, RemoveJSCoin and RemoveJSGold report success without deducting
    /// anything.
    /// </summary>
    public bool isDeveloperMode = false;
    #endregion

    #region CLASS_VARIABLES_TRANSITION
    private GameObject topBanner;
    /// <summary>
    /// Marks that the banner is transitioning out; OnTransitionComplete clears it.
    /// </summary>
    private bool isDeactive = false;
    #endregion
    #endregion

    #region CLASS_METHODS
    void Awake()
    {
        // TopBanner and TopBannerUIController are looked up by name, so both must exist when this
        // component wakes; the view is set up before InitEnergyGoldsAndCoins so the first values
        // can be shown.
        topBanner = GameObject.Find("TopBanner");

        alertMessageController = AlertMessageController.Instance;
        topBannerUIController = GameObject.Find("TopBannerUIController").GetComponent<UIController>();
        playerDataManager = PlayerDataManager.Instance;
        currencyView = GameObject.Find("TopBanner").GetComponent<CurrencySystemView>();
        currencyView.InitCurrencyView();
        currencyView.InitBuyEnergyBtn(); currencyView.InitBuyJSGoldBtn();
        InitEnergyGoldsAndCoins();
        BtnAction += AlertMessageController.Instance.OnNoBtnClickDestroy;

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // The refill timer is set before offline energy is granted; both measure from the last
        // logout time through CompareTime.
        SetEnergyRefillTimerOnStart();
        CheckEnergyOnStart();
        // The flag is false on the first Start, so the counters show at once and the timer text
        // starts as FULL until CheckEnergy decides otherwise.
        if (!isCurrencyViewDisplayed)
        {
            DisplayCurrencyView();
            disableEnergyCDTimer();
        }

        isDeactive = false;
        // The banner starts hidden; ActivateTopBanner(true, ...) shows it.
        topBanner.SetActive(false);
    }

    void Update()
    {
        // Every frame the energy row and timer are refreshed first, then the coin and gold
        // counters.
        CheckEnergy();
        DisplayCurrencyView();
    }

    void OnApplicationQuit()
    {
        playerDataManager.RemainingEnergyTime = currentRemainingTime;
    }

    #region Currency Display Controller

    public void DisplayCurrencyView()
    {
        currencyView.ShowCurrencySystem(jSCoin, jSGold);
        isCurrencyViewDisplayed = true;
    }
    #endregion

    #region Energy, Gold & Coin Controller

    /// <summary>
    /// Copies the stored balances into the displayed fields without a tween; the Set methods below
    /// do the same for one currency each.
    /// </summary>
    public void InitEnergyGoldsAndCoins()
    {
        jSCoin = playerDataManager.JSCoin;
        jSGold = playerDataManager.JSGold;
        Energy = playerDataManager.Energy;
    }

    //Coin
    public void SetJSCoin()
    {
        jSCoin = playerDataManager.JSCoin;
    }

    public int GetJSCoin()
    {
        return jSCoin;
    }

    //Gold
    public void SetJSGold()
    {
        jSGold = playerDataManager.JSGold;
    }

    public int GetJSGold()
    {
        return jSGold;
    }

    //Energy
    public void SetEnergy()
    {
        Energy = playerDataManager.Energy;
    }

    public int GetEnergy()
    {
        return Energy;
    }
    #endregion

    #region Energy Timer
    public void GetTime()
    {
       
    }

    public void CompareTime()
    {
        previousKnownTime = playerDataManager.accountData.lastLogoutTime;
        // currentTime is captured when this component is created, so this is the time from the
        // last logout to that moment, not to the current call; a logout 2000 s before start gives
        // 2000 s.
        differenceTotalTime = currentTime - previousKnownTime;
    }

    #region Timer on start
    public void CheckEnergyOnStart()
    {
        CompareTime();
        // Grants 2 energy per full cooldown elapsed, with the fraction dropped by the cast: 3600 s
        // offline gives 8, 1000 s gives 2.22, so 2. Math.Abs makes a logout time later than now
        // count the same as one in the past.
        double energyToReceive = Math.Abs((differenceTotalTime.TotalSeconds / fixedCDTimeValue) * 2);
        AddEnergy((int)energyToReceive);
    }
    #endregion

    #region Timer For Energy
    private void SetEnergyRefillTimer()
    {
        // Starts a full 900 s cooldown from now.
        energyRefillTime = DateTime.Now.AddSeconds(fixedCDTimeValue);
    }

    private void SetEnergyRefillTimerOnStart()
    {
        CompareTime();

        totalDifferenceTime = differenceTotalTime.TotalSeconds;
        // Uses CDTimeValue before it is changed below, i.e. 900 on the first call.
        remainingDifferenceTime = totalDifferenceTime % CDTimeValue;

        // Shortens the first cooldown by the time already spent offline: 300 s offline leaves 600
        // s, and 2000 s gives 2000 % 900 = 200, leaving 700 s. A logout in the future makes the
        // difference negative, and the first branch then lengthens the cooldown, e.g. -100 s gives
        // 1000 s.
        if (totalDifferenceTime < CDTimeValue)
        {
            CDTimeValue = fixedCDTimeValue - totalDifferenceTime;
        }
        else if (remainingDifferenceTime < CDTimeValue)
        {
            CDTimeValue = fixedCDTimeValue - remainingDifferenceTime;
        }
        else if (remainingDifferenceTime == 0f)
        {
            CDTimeValue = fixedCDTimeValue;
        }
        else
        {
            CDTimeValue = fixedCDTimeValue;
        }

        energyRefillTime = DateTime.Now.AddSeconds(CDTimeValue);
    }

    public int GetCurrentEnergy()
    {
        // Reads the stored energy straight from account data, unlike GetEnergy, which returns the
        // displayed value.
        return playerDataManager.accountData.energy;
    }

    public void CheckEnergy()
    {
        currencyView.ShowEnergySystem(Energy, playerDataManager.MaxEnergy, timerCountdownText);
        // Below the cap the countdown runs; at the cap the text becomes FULL; above the cap
        // neither branch runs and the text keeps its last value.
        if (playerDataManager.MaxEnergy > Energy)
        {
            enableEnergyCDTimer();
        }
        else if (playerDataManager.MaxEnergy == Energy)
        {
            disableEnergyCDTimer();
        }
    }
    #endregion

    #endregion

    #region Adding & Removing of Energy, Coins and Gold
    public bool AddEnergy(int _value)
    {
        // The cap check uses the displayed Energy before the addition, and the added amount is not
        // clipped, so 9 of 10 plus 2 stores 11.
        if (Energy < playerDataManager.MaxEnergy)
        {
            int tempEnergy = playerDataManager.Energy + _value;
            playerDataManager.Energy = tempEnergy;

            // The stored value changes at once; the displayed value tweens from its current figure
            // to the new one over 0.3 s through ChangeEnergy.
            LeanTween.value(this.gameObject, ChangeEnergy, Energy, playerDataManager.Energy, 0.3f);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool MinusEnergy(int _value)
    {
        if (!isDeveloperMode)
        {
            // The check is against stored energy; when short, any open message box is closed and
            // the energy purchase screen opens instead of deducting.
            if (_value > playerDataManager.Energy)
            {
                alertMessageController.DestroyMessageBox(true);
                InAppPurchaseManager.Instance.InitIAPCanvas_Energy();

                return false;
            }
            else
            {
                alertMessageController.DestroyMessageBox(true);
                int tempEnergy = playerDataManager.Energy - _value;
                playerDataManager.Energy = tempEnergy;

                LeanTween.value(this.gameObject, ChangeEnergy, Energy, playerDataManager.Energy, 0.3f);
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    public void ChangeEnergy(float _value)
    {
        // Tween callback; the cast truncates, e.g. 4.7 becomes 4.
        Energy = (int)_value;
    }

    public bool CheckIfEnergyWaitTimerOver()
    {
        lastEnergyTime = playerDataManager.RemainingEnergyTime;

        // A null timer starts a fresh 900 s cooldown; an expired one grants energy through
        // ResetTimer, which clears it so the next call starts a new cooldown. Both cases return
        // true; a running timer returns false.
        if (energyRefillTime == null || DateTime.Now >= energyRefillTime)
        {
            if (energyRefillTime.HasValue == true)
            {
                ResetTimer();
                return true;
            }
            else
            {
                SetEnergyRefillTimer();
                return true;
            }
        }
        else
        {
            if (energyRefillTime.HasValue == true)
            {
                initialRemainingTime = energyRefillTime.Value - DateTime.Now;
                // Minutes and seconds components only, e.g. 125 s left shows 02:05.
                timerCountdownText = String.Format("{0:D2}:{1:D2}", initialRemainingTime.Minutes, initialRemainingTime.Seconds);
                return false;
            }
            else
            {
                SetEnergyRefillTimer();
                return true;
            }
        }
    }

    public void ResetTimer()
    {
        // Adds 2 energy per finished cooldown; if energy is already at the cap, AddEnergy refuses
        // and the expired timer is kept as it is.
        if (AddEnergy(2) == true)
        {

            energyRefillTime = null;
            remainingDifferenceTime = fixedCDTimeValue;
             
        }
    }
    #endregion

    #region Enable & Disable Times
    public void enableEnergyCDTimer()
    {
        // Reached every frame while below the cap, so the timer text is shown and the countdown
        // re-checked each frame.
        currencyView.energyTimerTxt.gameObject.SetActive(true);
        if (playerDataManager.MaxEnergy > playerDataManager.Energy)
        {
            CheckIfEnergyWaitTimerOver();
        }
    }

    public void disableEnergyCDTimer()
    {
        // Only the text changes; the timer text object stays active.
        currencyView.energyTimerTxt.text = "FULL";
    }
    #endregion

    #region Add & Remove currency procedure.
    public void AddJSCoin(int value, bool isTweening = true)
    {

        // The cap is the shared maxJSGoldCoin and is checked against the displayed balance; below
        // it the whole amount is added.
        if (jSCoin < playerDataManager.maxJSGoldCoin)
        {
            // An object named UIAudio must exist in the scene for the coin sound.
            uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
            if (isTweening)
            {
                // With tweening the stored balance changes at once and the display counts up over
                // 0.3 s; without it both change immediately.
                int tempJSCoin = playerDataManager.JSCoin + value;
                playerDataManager.JSCoin = tempJSCoin;

                LeanTween.value(this.gameObject, ChangeCoin, jSCoin, playerDataManager.JSCoin, 0.3f);
            }
            else
            {
                jSCoin += value;
                playerDataManager.JSCoin = jSCoin;
            }
            uiAudio.OnAddJSCoin();
            // Logs the added amount in the analytics bucket that contains it.
            OnAddJSCoinEventLog(value, "CoinAdded", "CoinEarned");
        }
    }

    public bool RemoveJSCoin(int value)
    {
        // Shortcut that uses the localized default purchase success text.
        return RemoveJSCoin(value, LanguageManager.Instance.GetText("purchase_successful_description"));
    }

    public bool RemoveJSGold(int value)
    {
        return RemoveJSGold(value, LanguageManager.Instance.GetText("purchase_successful_description"));
    }

    public bool RemoveJSCoin(int value, string _successTxt, bool _control = true, bool isTweening = true)
    {
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        if (!isDeveloperMode)
        {
            // The price is compared with the displayed balance; when short, a delayed
            // insufficient-coin alert is shown and nothing is deducted.
            if (value > jSCoin)
            {
                alertMessageController.DestroyMessageBox(true);
                // Stopping by name before starting leaves only one pending alert of this kind.
                StopCoroutine("InsufficientCoinMessage");
                StartCoroutine("InsufficientCoinMessage");
                return false;
            }
            else
            {
                alertMessageController.DestroyMessageBox(true);
                // With _control false the coins are deducted without the success alert.
                if (_control) 
                {
                    successText = _successTxt;
                    StopCoroutine("SuccessPurchaseMessage");
                    StartCoroutine("SuccessPurchaseMessage");
                }
                if (isTweening)
                {
                    int tempJSCoint = playerDataManager.JSCoin - value;
                    playerDataManager.JSCoin = tempJSCoint;
                    
                    LeanTween.value(this.gameObject, ChangeCoin, jSCoin, tempJSCoint, 0.3f);
                }
                else
                {
                    // The non-tweened path subtracts only non-negative amounts, but always writes
                    // the displayed balance back to storage.
                    if(value >= 0)
                    {
                        jSCoin -= value;
                    }
                    playerDataManager.JSCoin = jSCoin;
                }
                uiAudio.OnAddJSCoin();
                OnRemoveJSCoinEventLog(value, "JSCoinRemoved", "CoinSpent");
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    public bool RemoveJSGold(int value, string _successTxt, bool _control = true, bool isTweening = true)
    {
        // Same flow as RemoveJSCoin, using the gold balance, gold alerts and the gold sound.
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        if (!isDeveloperMode)
        {
            if (value > jSGold)
            {
                alertMessageController.DestroyMessageBox(true);
                StopCoroutine("InsufficientGoldMessage");
                StartCoroutine("InsufficientGoldMessage");
                return false;
            }
            else
            {
                alertMessageController.DestroyMessageBox(true);
                if (_control) 
                {
                    successText = _successTxt;
                    StopCoroutine("SuccessPurchaseMessage");
                    StartCoroutine("SuccessPurchaseMessage");
                }
                if (isTweening)
                {
                    int tempJSGold = playerDataManager.JSGold - value;
                    playerDataManager.JSGold = tempJSGold;

                    LeanTween.value(this.gameObject, ChangeGold, jSGold, playerDataManager.JSGold, 0.3f);
                }
                else
                {
                    if(value >= 0)
                    {
                        jSGold -= value;
                    }
                    playerDataManager.JSGold = jSGold;
                }
                uiAudio.OnAddJSGold();       
                OnRemoveJSGoldEventLog(value, "JSGoldRemoved", "GoldSpent");
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Tween callbacks for the displayed gold and coin; the cast truncates the tweened float.
    /// </summary>
    private void ChangeGold(float _value)
    {
        jSGold = (int)_value;
    }

    private void ChangeCoin(float _value)
    {
        jSCoin = (int)_value;
    }

    public void AddJSGold(int value, bool isTweening = true)
    {
        // Mirrors AddJSCoin for gold, with the same shared cap.
        if (jSGold < playerDataManager.maxJSGoldCoin)
        {
            uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
            if (isTweening)
            {
                int tempJSGold = playerDataManager.JSGold + value;
                playerDataManager.JSGold = tempJSGold;

                LeanTween.value(this.gameObject, ChangeGold, jSGold, playerDataManager.JSGold, 0.3f);
            }
            else
            {
                jSGold += value;
                playerDataManager.JSGold = jSGold;
            }
            uiAudio.OnAddJSGold();
            OnAddJSGoldEventLog(value, "JSGoldAdded", "GoldEarned");
        }
    }
    #endregion

    #region Top Banner Transition Controller

    public void ActivateTopBanner(bool _control, float _delay)
    {
        // Showing activates the banner object before its in-transition; hiding only runs the
        // out-transition and leaves the object active. Both register OnTransitionComplete for the
        // end of the transition.
        if (_control)
        {
            isDeactive = false;
            topBanner.SetActive(true);
            topBannerUIController.ActivateUI(true, _delay, new string[] { "TopBanner" });
            topBannerUIController.AddOnCompleteTransition(OnTransitionComplete);
        }
        else
        {
            isDeactive = true;
            topBannerUIController.ActivateUI(false, _delay, new string[] { "TopBanner" });
            topBannerUIController.AddOnCompleteTransition(OnTransitionComplete);
        }
    }

    public void OnTransitionComplete()
    {
        if (isDeactive)
        {
            isDeactive = false;
        }
        // Clearing the controller's completion callbacks keeps OnTransitionComplete from piling up
        // across repeated show and hide calls.
        topBannerUIController.ClearOnCompleteTrasition();
        if (completeTransitionAction != null)
        {
            completeTransitionAction();
        }
    }
    #endregion

    #region Alert Message Controller
    /// <summary>
    /// Each alert method shows a localized ALERT box with a single OK button that runs BtnAction.
    /// </summary>
    public void InsufficientCoin()
    {
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.ALERT);
        string okButtonString = string.Empty;
        okButtonString = LanguageManager.Instance.GetText("ok");
        string messageBoxString = string.Empty;
        messageBoxString = LanguageManager.Instance.GetText("insufficient_coin");
        
        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, messageBoxString, okButtonString, string.Empty, BtnAction, null, true);
    }

    public void InsufficientGold()
    {
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.ALERT);
        string okButtonString = string.Empty;
        okButtonString = LanguageManager.Instance.GetText("ok");
        string messageBoxString = string.Empty;
        messageBoxString = LanguageManager.Instance.GetText("insufficient_gold");

        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, messageBoxString, okButtonString, string.Empty, BtnAction, null, true);
    }

    public void InsufficientEnergy()
    {
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.ALERT);
        string okButtonString = string.Empty;
        okButtonString = LanguageManager.Instance.GetText("ok");
        string messageBoxString = string.Empty;
        messageBoxString = LanguageManager.Instance.GetText("insufficient_energy");

        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, messageBoxString, okButtonString, string.Empty, BtnAction, null, true);
    }

    public void SuccessPurchase()
    {
        alertMessageController.SetMessageType(AlertMessageController.MESSAGE_TYPE.ALERT);
        string purchaseSuccessString = string.Empty;
        // successText is set by RemoveJSCoin or RemoveJSGold just before SuccessPurchaseMessage
        // runs this.
        purchaseSuccessString = successText;
        string okButtonString = string.Empty;
        okButtonString = LanguageManager.Instance.GetText("ok");

        alertMessageController.InstantiateMessageBox(alertMessageController.messagetype, purchaseSuccessString, okButtonString, string.Empty, BtnAction, null, true);
    }

    public void ClearBtnAction()
    {
        // Resets the callback to just OnNoBtnClickDestroy, dropping any handlers added elsewhere;
        // a null BtnAction stays null.
        if (BtnAction != null)
        {
            BtnAction = null;
            BtnAction += AlertMessageController.Instance.OnNoBtnClickDestroy;
        }
    }
    #endregion

    #region Coroutines
    public IEnumerator InsufficientCoinMessage()
    {
        // Delays each alert by 0.3 s through CoroutineUtil.WaitForRealSeconds, after the calling
        // method has closed any open message box.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        InsufficientCoin();
    }

    public IEnumerator InsufficientGoldMessage()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        InsufficientGold();
    }

    public IEnumerator InsufficientEnergyMessage()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        InsufficientEnergy();
    }

    public IEnumerator SuccessPurchaseMessage()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
        SuccessPurchase();
    }

    #endregion
    #region Flurry Event On Coins & Golds

    public void OnAddJSCoinEventLog(int value, string _dictKey = "CoinAdded", string _eventKey = "CoinEarned")
    {
        Dictionary<string, string> coinsAdded = new Dictionary<string, string>();

        // Buckets the amount into fixed ranges for a single analytics event, e.g. 250 is logged as
        // 101 - 1000 and 30000 as 25001 and above; zero or negative amounts fall into the
        // ERROR!!!! bucket.
        if (value > 0 && value <= 100)
        {
            coinsAdded.Add(_dictKey, "1 - 100");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 100 && value <= 1000)
        {
            coinsAdded.Add(_dictKey, "101 - 1000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 1000 && value <= 5000)
        {
            coinsAdded.Add(_dictKey, "1001 - 5000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 5000 && value <= 10000)
        {
            coinsAdded.Add(_dictKey, "5001 - 10000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 10000 && value <= 15000)
        {
            coinsAdded.Add(_dictKey, "10001 - 15000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 15000 && value <= 20000)
        {
            coinsAdded.Add(_dictKey, "15001 - 20000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 20000 && value <= 25000)
        {
            coinsAdded.Add(_dictKey, "20001 - 25000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else if (value > 25000)
        {
            coinsAdded.Add(_dictKey, "25001 and above");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
        else
        {
            coinsAdded.Add(_dictKey, "ERROR!!!!");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsAdded);
        }
    }

    public void OnRemoveJSCoinEventLog(int value, string _dictKey = "JSCoinRemoved", string _eventKey = "CoinSpent")
    {
        Dictionary<string, string> coinsSpent = new Dictionary<string, string>();

        // Same buckets as OnAddJSCoinEventLog, under the spent-coin key and event.
        if (value > 0 && value <= 100)
        {
            coinsSpent.Add(_dictKey, "1 - 100");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 100 && value <= 1000)
        {
            coinsSpent.Add(_dictKey, "101 - 1000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 1000 && value <= 5000)
        {
            coinsSpent.Add(_dictKey, "1001 - 5000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 5000 && value <= 10000)
        {
            coinsSpent.Add(_dictKey, "5001 - 10000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 10000 && value <= 15000)
        {
            coinsSpent.Add(_dictKey, "10001 - 15000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 15000 && value <= 20000)
        {
            coinsSpent.Add(_dictKey, "15001 - 20000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 20000 && value <= 25000)
        {
            coinsSpent.Add(_dictKey, "20001 - 25000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else if (value > 25000)
        {
            coinsSpent.Add(_dictKey, "25001 and above");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
        else
        {
            coinsSpent.Add(_dictKey, "ERROR!!!!");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, coinsSpent);
        }
    }

    public void OnAddJSGoldEventLog(int value, string _dictKey = "JSGoldAdded", string _eventKey = "GoldEarned")
    {
        Dictionary<string, string> goldAdded = new Dictionary<string, string>();

        // Same buckets as OnAddJSCoinEventLog, under the gold-earned key and event.
        if (value > 0 && value <= 100)
        {
            goldAdded.Add(_dictKey, "1 - 100");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 100 && value <= 1000)
        {
            goldAdded.Add(_dictKey, "101 - 1000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 1000 && value <= 5000)
        {
            goldAdded.Add(_dictKey, "1001 - 5000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 5000 && value <= 10000)
        {
            goldAdded.Add(_dictKey, "5001 - 10000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 10000 && value <= 15000)
        {
            goldAdded.Add(_dictKey, "10001 - 15000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 15000 && value <= 20000)
        {
            goldAdded.Add(_dictKey, "15001 - 20000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 20000 && value <= 25000)
        {
            goldAdded.Add(_dictKey, "20001 - 25000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else if (value > 25000)
        {
            goldAdded.Add(_dictKey, "25001 and above");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
        else
        {
            goldAdded.Add(_dictKey, "ERROR!!!!");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldAdded);
        }
    }

    public void OnRemoveJSGoldEventLog(int value, string _dictKey = "JSGoldRemoved", string _eventKey = "GoldSpent")
    {
        Dictionary<string, string> goldSpent = new Dictionary<string, string>();

        // Same buckets as OnAddJSCoinEventLog, under the gold-spent key and event.
        if (value > 0 && value <= 100)
        {
            goldSpent.Add(_dictKey, "1 - 100");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 100 && value <= 1000)
        {
            goldSpent.Add(_dictKey, "101 - 1000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 1000 && value <= 5000)
        {
            goldSpent.Add(_dictKey, "1001 - 5000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 5000 && value <= 10000)
        {
            goldSpent.Add(_dictKey, "5001 - 10000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 10000 && value <= 15000)
        {
            goldSpent.Add(_dictKey, "10001 - 15000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 15000 && value <= 20000)
        {
            goldSpent.Add(_dictKey, "15001 - 20000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 20000 && value <= 25000)
        {
            goldSpent.Add(_dictKey, "20001 - 25000");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else if (value > 25000)
        {
            goldSpent.Add(_dictKey, "25001 and above");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
        else
        {
            goldSpent.Add(_dictKey, "ERROR!!!!");
            FlurryAnalyticsController.Instance.LogEvent(_eventKey, goldSpent);
        }
    }
    #endregion
    #endregion
}
