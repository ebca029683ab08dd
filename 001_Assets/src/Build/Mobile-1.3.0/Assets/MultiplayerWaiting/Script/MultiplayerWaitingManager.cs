/*
 * Runs the multiplayer waiting room. It fills the view with each player's name, stats, score and
 * captured avatar from DataManager, shows the selected stadium and the winning score, and picks
 * the scene to load once the view's exit transition ends. Awake wires both avatars' finished
 * captures into the view's image update, and the view's transition-complete event into
 * OnCompleteTransition. BackButtonClicked and NextButtonClicked store the exit choice in state and
 * start the view's out transition. The completion then loads level 7 for back, or logs an
 * analytics event and loads level 10 for next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiplayerWaitingManager : MonoBehaviour
{
    private MultiplayerWaitingView waitingView;

    private bool isHost;
    private bool isReady;

    private List<StadiumData> stadiumDataList;

    public Action OnBackButtonClicked;
    public Action OnNextButtonClicked;

    private PlayerAvatarController p1Avatar;
    private PlayerAvatarController p2Avatar;

    /// <summary>
    /// 0 means no exit chosen, 1 back, 2 next; read by OnCompleteTransition when the view finishes
    /// animating out.
    /// </summary>
    private int state = 0;

    private void Awake()
    {
        waitingView = GetComponent<MultiplayerWaitingView>();

        p1Avatar = GameObject.Find("PlayerAvatar1").GetComponent<PlayerAvatarController>();
        p2Avatar = GameObject.Find("PlayerAvatar2").GetComponent<PlayerAvatarController>();

        // Both avatars' finished captures go to the same view method.
        p1Avatar.OnCaptureComplete += waitingView.UpdateAvatarImage;
        p2Avatar.OnCaptureComplete += waitingView.UpdateAvatarImage;

        waitingView.OnCompleteTransition += OnCompleteTransition;
    }

    private void Start()
    {
        CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0f);
    }

    /// <summary>
    /// Fills one player's side of the view: stat bars 1, 2 and 3 take Offense, Defense and
    /// Accuracy, and the avatar is built and captured into that side's image object with the
    /// argument 100. Any PlayerType other than PLAYER or PLAYER2 only logs an error.
    /// </summary>
    public void UpdatePlayerInfo(PlayerType _p)
    {
        switch (_p)
        {
            case PlayerType.PLAYER:
                waitingView.p1Name.text = DataManager.Instance.GetPlayerName(PlayerType.PLAYER);
                waitingView.UpdateStatBar(PlayerType.PLAYER, 1, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).Offense);
                waitingView.UpdateStatBar(PlayerType.PLAYER, 2, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).Defense);
                waitingView.UpdateStatBar(PlayerType.PLAYER, 3, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).Accuracy);
                waitingView.UpdateScore(PlayerType.PLAYER, DataManager.Instance.GetCharacterData(PlayerType.PLAYER));
                p1Avatar.CreatePlayerAvatar(true);
                p1Avatar.GetCapturedSprite(waitingView.p1ImageObj, 100);
                break;
            case PlayerType.PLAYER2:
                waitingView.p2Name.text = DataManager.Instance.GetPlayerName(PlayerType.PLAYER2);
                waitingView.UpdateStatBar(PlayerType.PLAYER2, 1, DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).Offense);
                waitingView.UpdateStatBar(PlayerType.PLAYER2, 2, DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).Defense);
                waitingView.UpdateStatBar(PlayerType.PLAYER2, 3, DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).Accuracy);
                waitingView.UpdateScore(PlayerType.PLAYER2, DataManager.Instance.GetCharacterData(PlayerType.PLAYER2));
                p2Avatar.CreatePlayerAvatar(true);
                p2Avatar.GetCapturedSprite(waitingView.p2ImageObj, 100);
                break;
            default:
                Debug.LogError("Multiplayer waiting room: Invalid PlayerType, required Player1 or Player2");
                break;
        }
    }

    public void UpdateStadiumInfo()
    {
        // Both labels use localization keys built from the stadium's country enum name, the second
        // with _Stadium appended.
        waitingView.stadiumCountry.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCurrentSelectedStadium().StadiumCountry.ToString());
        waitingView.stadiumName.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCurrentSelectedStadium().StadiumCountry.ToString() + "_Stadium");
        waitingView.stadiumSprite.sprite = DataManager.Instance.GetCurrentSelectedStadium().StadiumPicture;
    }

    public void UpdateScoreInfo()
    {
        // A winning score of 21 shows as 21, a space, then the localized points text.
        waitingView.score.text = DataManager.Instance.GetGameData().WinningScore.ToString() + " " + LanguageManager.Instance.GetText("points");
    }

    /// <summary>
    /// Navigates nowhere itself: 1 raises OnBackButtonClicked and 2 raises OnNextButtonClicked for
    /// listeners, and any other value is ignored.
    /// </summary>
    public void OnButtonClicked(int _value)
    {
        if (_value == 1)
        {
            if (OnBackButtonClicked != null)
            {
                OnBackButtonClicked();
            }
        }
        else if (_value == 2)
        {
            if (OnNextButtonClicked != null)
            {
                OnNextButtonClicked();
            }
        }
    }

    public void ActiveNextButton(bool _active)
    {
        waitingView.ActiveNextButton(_active);
    }

    public void ActiveReadyTap(PlayerType _p, bool _active)
    {
        waitingView.ActiveReadyTap(_p, _active);
    }

    public void SetButtonTexttoStart()
    {
        waitingView.SetButtonStart("Start");
    }

    /// <summary>
    /// Starts the out transition without setting state, so if no exit was chosen the completion
    /// does nothing.
    /// </summary>
    public void ActiveUITransitionOut()
    {
        waitingView.ActiveViewUI(false);
    }

    public void ActiveWaitingText(bool _active)
    {
        waitingView.ActiveWaitingText(_active);
    }

    public void RemovePlayerData(PlayerType _p)
    {
        waitingView.WipeP2Data(_p); 
    }

    public void BackButtonClicked()
    {
        // Hides the top banner that Start showed, before the view animates out.
        CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);

        state = 1;
        waitingView.ActiveViewUI(false);
    }

    public void NextButtonClicked()
    {
        CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0f);

        state = 2;
        waitingView.ActiveViewUI(false);
    }

    /// <summary>
    /// Scene loads wait for the view's transition so the exit animation plays first; state 0
    /// ignores the callback.
    /// </summary>
    public void OnCompleteTransition()
    {
        switch(state)
        {
            case 0:
                break;
            //Back button clicked
            case 1:
                SceneManager.GetInstance().LoadLevel(7, false);
                break;
            //Next button clicked
            case 2:
                LogMultiplayerEvent();
                SceneManager.GetInstance().LoadLevel(10);
                break;
        }
    }

    public bool IsHost
    {
        get { return isHost; }
        set  { isHost = value; }
    }

    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }

    /// <summary>
    /// Logs a GameSession event tagged Online or Local through the Flurry controller; game modes
    /// other than ONLINE and LAN log nothing.
    /// </summary>
    public void LogMultiplayerEvent()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();

        if (DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE)
        {
            dict.Add("Multiplayer", "Online");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), dict, false);
        }
        else if (DataManager.Instance.GetCurrentGameMode() == GameMode.LAN)
        {
            dict.Add("Multiplayer", "Local");
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.GameSession.ToString(), dict, false);
        }
    }
}
