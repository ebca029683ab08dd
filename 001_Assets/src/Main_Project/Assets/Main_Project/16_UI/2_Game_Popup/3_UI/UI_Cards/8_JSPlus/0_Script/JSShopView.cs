/*
 * Holds the shop panel's Inspector-assigned widgets for JSShopManager to drive: six item tiles
 * with their animators, highlight images and highlight objects, plus the two buy buttons. InitText
 * fills the two description labels from LanguageManager. InitButton attaches a caller's action to
 * one tile chosen by a numeric key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class JSShopView : MonoBehaviour
{
    public Button SupershotBtn1;
    public Button SupershotBtn2;
    public Button SupershotBtn3;
    public Button EnergyBtn1;
    public Button EnergyBtn2;
    public Button EnergyBtn3;

    // Player animations for button
    public Animator SupershotBtn1Animator;
    public Animator SupershotBtn2Animator;
    public Animator SupershotBtn3Animator;

    public Animator EnergyBtn1Animator;
    public Animator EnergyBtn2Animator;
    public Animator EnergyBtn3Animator;

    /// <summary>
    /// JSShopManager turns these images white once a group's purchase is confirmed.
    /// </summary>
    public Image SupershotBtn1SelectImg;
    public Image SupershotBtn2SelectImg;
    public Image SupershotBtn3SelectImg;

    public Image EnergyBtn1SelectImg;
    public Image EnergyBtn2SelectImg;
    public Image EnergyBtn3SelectImg;

    /// <summary>
    /// JSShopManager enables these only while a tile of the matching group is selected.
    /// </summary>
    public Button SupershotBuyBtn;
    public Button EnergyBuyBtn;

    /// <summary>
    /// Highlight objects toggled on and off to show which tile of each group is selected.
    /// </summary>
    public GameObject SupershotBtn1Select;
    public GameObject SupershotBtn2Select;
    public GameObject SupershotBtn3Select;

    public GameObject EnergyBtn1Select;
    public GameObject EnergyBtn2Select;
    public GameObject EnergyBtn3Select;

    [SerializeField]
    public Text BuyEnergyTxt, BuySupershotTxt;
    
    void Awake()
    {
    }//awake

    public void InitText()
    {
        // The first string goes to the energy label and the second to the supershot label.
        string otherTxt = LanguageManager.Instance.GetText("buy_energy_drink_description");
        string immuneTxt = LanguageManager.Instance.GetText("buy_supershot_pack_description");
        BuyEnergyTxt.text = otherTxt;
        BuySupershotTxt.text = immuneTxt;
    }

    /// <summary>
    /// Keys 1 to 3 pick the supershot tiles and keys 4 to 6 pick the energy tiles, matching
    /// JSShopManager.OnBtnClick. Any other key attaches nothing. AddListener appends, so each call
    /// adds one more listener to that tile rather than replacing earlier ones.
    /// </summary>
    public void InitButton(int _key, System.Action _callback)
    {
        switch (_key)
        {
            case 1:
                // The lambda calls _callback at click time, so the passed action runs on every
                // click of that tile.
                SupershotBtn1.onClick.AddListener(() =>
                {
                    _callback();
                });
                break;
            case 2:
                SupershotBtn2.onClick.AddListener(() =>
                {
                    _callback();
                });
                break;
            case 3:
                SupershotBtn3.onClick.AddListener(() =>
                {
                    _callback();

                });
                break;
            case 4:
                EnergyBtn1.onClick.AddListener(() =>
                {
                    _callback();

                });
                break;
            case 5:
                EnergyBtn2.onClick.AddListener(() =>
                {
                    _callback();
                });
                break;
            case 6:
                EnergyBtn3.onClick.AddListener(() =>
                {
                    _callback();
                });
                break;
        }
    }
}
