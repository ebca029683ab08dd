/*
 * Shows the player's coin, gold and energy counts in the top banner and connects the banner's plus
 * buttons to the purchase screens. InitCurrencyView must run first, because every other method
 * writes through the Text and Button references it looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencySystemView : MonoBehaviour
{
    UIController uiController;
    TournamentTopLogo tournamentTopLogo;

    public Text jSCoinsTxt;
    public Text jSGoldsTxt;
    public Text energyTxt;
    public Text energyTimerTxt;
    private int restSeconds;
    private int currentRoundedRestSeconds;
    private int displaySeconds;
    private int displayMinutes;

    private Button BuyEnergyBtn;
    private Button BuyJSGoldBtn;

    /// <summary>
    /// Objects are looked up by hierarchy path. GameObject.Find only finds active objects, so a
    /// missing or inactive path returns null and the chained GetComponent call then throws.
    /// </summary>
    public void InitCurrencyView()
    {
        jSCoinsTxt = GameObject.Find("TopBanner/TxtJsCoins").GetComponent<Text>();
        jSGoldsTxt = GameObject.Find("TopBanner/TxtJsGolds").GetComponent<Text>();
        energyTxt = GameObject.Find("TopBanner/TxtEnergy").GetComponent<Text>();
        energyTimerTxt = GameObject.Find("TopBanner/TxtEnergyTimer").GetComponent<Text>();
        uiController = GameObject.Find("TopBannerUIController").GetComponent<UIController>();
        BuyEnergyBtn = GameObject.Find("TxtEnergy/BtnPlus").GetComponent<Button>();
        BuyJSGoldBtn = GameObject.Find("TxtJsGolds/BtnPlus").GetComponent<Button>();
    }

    public void ShowCurrencySystem(int _coin, int _gold)
    {
        jSCoinsTxt.text = _coin.ToString();
        jSGoldsTxt.text = _gold.ToString();
    }

    public void ShowEnergySystem(int _currEnergy, int _totalEnergy, string _energyCDTimer)
    {
        // For 3 current and 5 total energy the label reads "3 / 5".
        energyTxt.text =  string.Format("{0} / {1}", _currEnergy, _totalEnergy);
        currentRoundedRestSeconds = Mathf.CeilToInt(restSeconds);
        displaySeconds = currentRoundedRestSeconds % 60;
        displayMinutes = (currentRoundedRestSeconds/60) % 60;
       
        // The countdown string is shown exactly as the caller formatted it.
        energyTimerTxt.text = _energyCDTimer;

    }

    /// <summary>
    /// On each click the plus button opens the energy purchase canvas through the
    /// InAppPurchaseManager singleton. InitBuyJSGoldBtn does the same for the gold canvas.
    /// </summary>
    public void InitBuyEnergyBtn()
    {
        BuyEnergyBtn.onClick.AddListener(delegate 
        {
            InAppPurchaseManager.Instance.InitIAPCanvas_Energy();
        });

    }

    public void InitBuyJSGoldBtn()
    {

        BuyJSGoldBtn.onClick.AddListener(delegate
        {
            InAppPurchaseManager.Instance.InitIAPCanvas_Gold();
        });

    }

}
