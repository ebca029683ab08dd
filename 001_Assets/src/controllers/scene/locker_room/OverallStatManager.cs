/*
 * Fills the overall-stat panel of LockerRoomView. On entry it shows the panel and selects tab 1.
 * It writes player, tournament and multiplayer figures from PlayerDataManager and
 * TournamentDataManager, shows a trophy model for each tier with a win, and animates three stat
 * meters. currentSelectedTab records the open tab, so switching hides only the previous tab's
 * content and a click on the same tab is ignored. All lookups run in Awake, which makes
 * EnterOverallStat usable as soon as LockerRoomManager calls it.
 */
using UnityEngine;
using System.Collections;

public class OverallStatManager : MonoBehaviour {

    private LockerRoomView lockerRoomView;
    private LockerRoomManager lockerRoomManager;

    private int currentSelectedTab;
    private GameObject trophy_OpenCup, trophy_GrandPrix, trophy_MasterSeries, trophy_WorldCup;
    /// <summary>
    /// colorWhite resets every tab label in RemoveActiveTab.
    /// </summary>
    private readonly Color32 colorSelected = new Color32(0, 204, 255, 255), colorWhite = new Color32(255, 255, 255, 255);

    void Awake()
    {
        Init();
    }
   
    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// The lookups need LockerRoomController and the four JS15_trophy objects in the scene. The
    /// trophies start hidden because CheckForTrophy only ever turns them on.
    /// </summary>
    void Init()
    {
		lockerRoomView = GameObject.Find("LockerRoomController").GetComponent<LockerRoomView>();
		lockerRoomManager = GameObject.Find("LockerRoomController").GetComponent<LockerRoomManager>();

		trophy_WorldCup = GameObject.Find("JS15_trophy_1");
		trophy_MasterSeries = GameObject.Find("JS15_trophy_2");
		trophy_GrandPrix = GameObject.Find("JS15_trophy_3");
		trophy_OpenCup = GameObject.Find("JS15_trophy_4");

		trophy_OpenCup.SetActive(false);
		trophy_GrandPrix.SetActive(false);
		trophy_MasterSeries.SetActive(false);
		trophy_WorldCup.SetActive(false);
    }

    /// <summary>
    /// Zeroes the three meters and labels, then after 0.3 s animates each meter toward base plus
    /// affected stat. For example, Offense 40 plus AffectedOffense 5 gives a target of 45.
    /// </summary>
    IEnumerator LoadCharacterStat()
    {
        lockerRoomView.a_offense_value_txt.text = "0";
        lockerRoomView.a_defense_value_txt.text = "0";
        lockerRoomView.a_accuracy_value_txt.text = "0";

        lockerRoomView.a_offense_stat_img.fillAmount = 0f;
        lockerRoomView.a_defense_stat_img.fillAmount = 0f;
        lockerRoomView.a_accuracy_stat_img.fillAmount = 0f;
            
            
        // Called before the delay, so the new meter runs start only after it.
        MeterController.OnStopStatChange();
        //Safety delay for coroutine buffer.
        yield return new WaitForSeconds(0.3f);
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_offense_stat_img, lockerRoomView.a_offense_value_txt, 
		(lockerRoomManager.characterData.Offense + lockerRoomManager.characterData.AffectedOffense), 100, 100));
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_defense_stat_img, lockerRoomView.a_defense_value_txt, 
		(lockerRoomManager.characterData.Defense + lockerRoomManager.characterData.AffectedDefense), 100, 100));
		StartCoroutine(MeterController.StartStatChanges(lockerRoomView.a_accuracy_stat_img, lockerRoomView.a_accuracy_value_txt, 
		(lockerRoomManager.characterData.Accuracy + lockerRoomManager.characterData.AffectedAccuracy), 100, 100));

    }

    /// <summary>
    /// Turns the label animator back on after 0.5 s, the same time the glow bar takes to slide.
    /// </summary>
    IEnumerator ChangeTabWordingColor(Animator anim)
    {
        yield return new WaitForSeconds(0.5f);
        anim.enabled = true;
    }

    /// <summary>
    /// Resets all three labels and animators, but hides only the content of the tab that was open.
    /// With currentSelectedTab still 0 on the first load, no content is hidden.
    /// </summary>
    void RemoveActiveTab()
    {
        lockerRoomView.playerstat_txt.color = colorWhite;
        lockerRoomView.playerstat_anim.enabled = false;
        lockerRoomView.tournament_txt.color = colorWhite;
        lockerRoomView.tournament_anim.enabled = false;
        lockerRoomView.multiplayer_txt.color = colorWhite;
        lockerRoomView.multiplayer_anim.enabled = false;

        switch (currentSelectedTab)
        {
            case (1):
                lockerRoomView.ShowOS_PlayerStat(false);
                break;
            case (2):
                lockerRoomView.ShowOS_Tournament(false);
                break;
            case (3):
                lockerRoomView.ShowOS_Multiplayer(false);
                break;
            default:
                break;
        }
    }

    void LoadData()
    {
        lockerRoomView.SetPlayerStatText(
			PlayerDataManager.Instance.gameplayData.totalPlayedTime,
            PlayerDataManager.Instance.gameplayData.SmashSpeed.ToString(),
            PlayerDataManager.Instance.gameplayData.SmashAttempt.ToString(),
            PlayerDataManager.Instance.gameplayData.NetShot.ToString(),
            PlayerDataManager.Instance.gameplayData.RallyCount.ToString());

        
        // The rank is read before LoadTournamentCount, while the per-tier counts below are read
        // after it.
        string placementString = GetPlacementString(TournamentDataManager.GetInstance().GetCurrentRank());
        TournamentDataManager.GetInstance().LoadTournamentCount();

        lockerRoomView.SetTournamentText(
			LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayOpen().ToString(),
            LanguageManager.Instance.GetText("Win")    + "\n" + TournamentDataManager.GetInstance().GetTotalWinOpen().ToString(),
            LanguageManager.Instance.GetText("Lose")   + "\n" + TournamentDataManager.GetInstance().GetTotalLoseOpen().ToString(),
            LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayGrand().ToString(),
            LanguageManager.Instance.GetText("Win")    + "\n" + TournamentDataManager.GetInstance().GetTotalWinGrand().ToString(),
            LanguageManager.Instance.GetText("Lose")   + "\n" + TournamentDataManager.GetInstance().GetTotalLoseGrand().ToString(),
            LanguageManager.Instance.GetText("Played") + "\n" + TournamentDataManager.GetInstance().GetTotalPlayMaster().ToString(),
            LanguageManager.Instance.GetText("Win")    + "\n" + TournamentDataManager.GetInstance().GetTotalWinMaster().ToString(),
            LanguageManager.Instance.GetText("Lose")   + "\n" + TournamentDataManager.GetInstance().GetTotalLoseMaster().ToString(),
            TournamentDataManager.GetInstance().GetCurrentRank() + placementString
            );

        CheckForTrophy();
        // The guard avoids dividing by zero when no games were played. For example, 7 wins of 9
        // gives 77.77778, shown as "77.77778%".
        float winRate = 0f;
        if (PlayerDataManager.Instance.gameplayData.totalGamePlayed > 0) {
            winRate = ((float)PlayerDataManager.Instance.gameplayData.totalWin / (float)PlayerDataManager.Instance.gameplayData.totalGamePlayed) * 100f;
        }
        else {
            winRate = 0f;
        }
        lockerRoomView.SetMultiplayerText(PlayerDataManager.Instance.gameplayData.totalGamePlayed.ToString(), PlayerDataManager.Instance.gameplayData.totalWin.ToString(), PlayerDataManager.Instance.gameplayData.totalLose.ToString(), winRate.ToString() + "%", PlayerDataManager.Instance.gameplayData.ranking.ToString());
    }

    /// <summary>
    /// Each tier with at least one win shows its trophy; a tier with zero wins leaves its trophy as
    /// it was.
    /// </summary>
    void CheckForTrophy()
	{
		if(TournamentDataManager.GetInstance().GetTotalWinOpen() > 0)
		{
			trophy_OpenCup.SetActive(true);
		}
		if(TournamentDataManager.GetInstance().GetTotalWinGrand() > 0)
		{
			trophy_GrandPrix.SetActive(true);
		}
		if(TournamentDataManager.GetInstance().GetTotalWinMaster() > 0)
		{
			trophy_MasterSeries.SetActive(true);
		}
		if(TournamentDataManager.GetInstance().GetTotalWinWorldCup() > 0)
		{
			trophy_WorldCup.SetActive(true);
		}
	}

    /// <summary>
    /// Returns the English ordinal suffix for the rank. For example, 22 gives "nd" (shown as
    /// "22nd") and 13 gives "th". Any value not listed falls to "th".
    /// </summary>
    string GetPlacementString(int _givenPlacement)
    {
        string result = string.Empty;

        switch (_givenPlacement)
        {
            case (1):
                result = "st";
                break;
            case (2):
                result = "nd";
                break;
            case (3):
                result = "rd";
                break;
            case (21):
                result = "st";
                break;
            case (22):
                result = "nd";
                break;
            case (23):
                result = "rd";
                break;
            case (31):
                result = "st";
                break;
            case (32):
                result = "nd";
                break;
            case (33):
                result = "rd";
                break;
            default:
                result = "th";
                break;
        }

        return result;
    }

    /// <summary>
    /// Hides the old tab first, then slides the glow bar over 0.5 s to the new button's x and shows
    /// the new content. The new type is recorded last so the next switch hides the right tab.
    /// Values outside 1–3 only clear the tabs.
    /// </summary>
    void LoadTab(int type)
    {
        RemoveActiveTab();

        switch (type)
        {
            case (1):
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.playerstat_btn.gameObject.transform.localPosition.x, 0.5f);

                lockerRoomView.ShowOS_PlayerStat(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.playerstat_anim);
                break;
            case (2):
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.tournament_btn.gameObject.transform.localPosition.x, 0.5f);

                lockerRoomView.ShowOS_Tournament(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.tournament_anim);
                break;
            case (3):
                LeanTween.moveLocalX(lockerRoomView.os_glowBar, lockerRoomView.multiplayer_btn.gameObject.transform.localPosition.x, 0.5f);

                lockerRoomView.ShowOS_Multiplayer(true);
                StartCoroutine("ChangeTabWordingColor", lockerRoomView.multiplayer_anim);
                break;
            default:
                break;
        }

        currentSelectedTab = type;
    }

    public void OnTabClick(int type)
    {
        // A click on the open tab, or during a view transition, is ignored.
        if (type == currentSelectedTab || lockerRoomView.CheckIsTransiting())
            return;

        // Stops a pending label re-enable from the previous tab; this works because those
        // coroutines were started by name.
        StopCoroutine("ChangeTabWordingColor");
        LoadTab(type);
        lockerRoomManager.uiAudio.OnButtonClicked();
    }

    #region Enter / Leave Scene
    /// <summary>
    /// Tab 1 is loaded before the data, so currentSelectedTab is 1 on every entry. The meter
    /// animation starts last.
    /// </summary>
    public void EnterOverallStat()
    {
        lockerRoomView.ShowHeader(true);
        lockerRoomView.ShowOverallStat(true);
        lockerRoomView.SetOverallStatText();

        LoadTab(1);
        LoadData();

        StartCoroutine("LoadCharacterStat");
    }
    #endregion
}
