/*
 * Serves as the lobby screen's view. It holds references to its UI elements and exposes Action
 * hooks that a controller subscribes to. The view raises those hooks and passes in the elements to
 * change, so it makes no lobby decisions itself. Awake finds the UI controller and audio objects
 * by name and fills the localized labels. Start then raises the LAN or online lobby hook for the
 * current game mode and hides both pop-ups, so handlers must be attached before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplayerLobbyView : MonoBehaviour {
    private UIController uiController;
    private UIAudio uiAudio;

    /// <summary>
    /// Each hook is null-checked before it is raised, so a hook with no subscriber is silently
    /// skipped.
    /// </summary>
    public Action<RectTransform, RectTransform, RectTransform> OnShowLanLobby;
    public Action<RectTransform, RectTransform, RectTransform> OnShowOnlineLobby;
    public Action<int, Text> OnSetServer;
    public Action<int> OnLobbyButtonClick;
    public Action<RectTransform, InputField, InputField> OnLobbyStateToCreating;
    public Action<RectTransform, RectTransform> OnLobbyStateToFinding;

    public RectTransform textTitle;
    public RectTransform backBtn;
    public RectTransform nextBtn;

    public GameObject refreshBtn;

    public RectTransform topBarText;

    public RectTransform server;
    public Text serverText;
    public RectTransform serverDropDownBox;

    public RectTransform roomListTitle;
    public RectTransform roomListScrollView;
    public RectTransform quickGameBtn;

    public Text points;
    public Text countryName;
    public Text stadiumName;

    public PointerClickHandler touchAreaScore;
    public PointerClickHandler touchAreaStadium;
    public GameObject stadiumPicture;

    public InputField roomNameInput;
    public InputField passwordInput;

    public GameObject popUpBox;
    public GameObject popUpPassword;
    public InputField popUpPasswordInput;
    public GameObject popUpPasswordInvalidPassword;

    //MultiLanguage
    public Text txtBack, txtNext, txtLobbyRoom, txtLobbyName, txtLobbyMatch, txtLobbyHost, txtBtnCreate, txtBtnJoin;
    public Text txtBtnQuick, txtLobbyLan, txtBtnRefresh, txtCreateRoomName, txtCreatePassword, txtCreateScoreSystem; 
    public Text txtCreateCountry, txtCreateStadium, txtCreateNameMax, txtCreatePasswordMax;
    public Text txtAsia, txtEU, txtUS, txtJapan;

    private void Awake() {
        // Both objects are found by scene name, so objects with exactly these names must exist
        // when Awake runs.
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

        SetupMultiLanguage();
    }

    private void Start() {
        ShowLobby();
        HidePopUpBox();
    }

    private void SetupMultiLanguage() {
        // GameObject.Find only returns active objects, so every path here must be active during
        // Awake; this is why the pop-ups are hidden later, in Start. The found Text components
        // replace whatever the inspector assigned to these fields.
        txtBack = GameObject.Find("Lobby/TitleBanner/BtnBack/TxtBack").GetComponent<Text>();
        txtNext = GameObject.Find("Lobby/TitleBanner/BtnNext/TxtNext").GetComponent<Text>();

        txtLobbyRoom = GameObject.Find("Lobby/MiddleBarFinding/RoomListTile/Room").GetComponent<Text>();
        txtLobbyName = GameObject.Find("Lobby/MiddleBarFinding/RoomListTile/Name").GetComponent<Text>();
        txtLobbyMatch = GameObject.Find("Lobby/MiddleBarFinding/RoomListTile/MatchType").GetComponent<Text>();
        txtLobbyHost = GameObject.Find("Lobby/MiddleBarFinding/RoomListTile/Host").GetComponent<Text>();
        txtBtnCreate = GameObject.Find("Lobby/MiddleBarFinding/BtmBar/Create Game/Text").GetComponent<Text>();
        txtBtnJoin = GameObject.Find("Lobby/MiddleBarFinding/BtmBar/Join Game/Text").GetComponent<Text>();
        txtBtnQuick = GameObject.Find("Lobby/MiddleBarFinding/BtmBar/Quick Game/Text").GetComponent<Text>();
        txtBtnRefresh = GameObject.Find("Lobby/TopBar/RefreshBtn/Text").GetComponent<Text>();

        txtCreateRoomName = GameObject.Find("Lobby/MiddleBarCreating/RoomName(name)").GetComponent<Text>();
        txtCreatePassword = GameObject.Find("Lobby/MiddleBarCreating/Password(name)").GetComponent<Text>();
        txtCreateNameMax = GameObject.Find("Lobby/MiddleBarCreating/RoomNameDetail").GetComponent<Text>();
        txtCreatePasswordMax = GameObject.Find("Lobby/MiddleBarCreating/PasswordDetail").GetComponent<Text>();
        txtCreateScoreSystem = GameObject.Find("Lobby/MiddleBarCreating/SelectStadium/TxtScoreTitle").GetComponent<Text>();


        txtAsia = GameObject.Find("Lobby/TopBar/Server/DropDownBox/Asia/Text").GetComponent<Text>();
        txtUS = GameObject.Find("Lobby/TopBar/Server/DropDownBox/US/Text").GetComponent<Text>();
        txtEU = GameObject.Find("Lobby/TopBar/Server/DropDownBox/EU/Text").GetComponent<Text>();
        txtJapan = GameObject.Find("Lobby/TopBar/Server/DropDownBox/Japan/Text").GetComponent<Text>();

        //Update Text
        txtBack.text = LanguageManager.Instance.GetText("back");
        txtNext.text = LanguageManager.Instance.GetText("next");

        txtLobbyRoom.text = LanguageManager.Instance.GetText("multiplayer_room");
        txtLobbyName.text = LanguageManager.Instance.GetText("multiplayer_name");
        txtLobbyMatch.text = LanguageManager.Instance.GetText("multiplayer_match");
        txtLobbyHost.text = LanguageManager.Instance.GetText("multiplayer_host");
        txtBtnCreate.text = LanguageManager.Instance.GetText("multiplayer_create");
        txtBtnJoin.text = LanguageManager.Instance.GetText("multiplayer_join");
        txtBtnQuick.text = LanguageManager.Instance.GetText("multiplayer_quick");
        txtBtnRefresh.text = LanguageManager.Instance.GetText("multiplayer_refresh");

        txtCreateRoomName.text = LanguageManager.Instance.GetText("multiplayer_roomname");
        txtCreatePassword.text = LanguageManager.Instance.GetText("multiplayer_password");
        txtCreateScoreSystem.text = LanguageManager.Instance.GetText("score_system");
        // Both limit hints reuse one localized string, wrapped in parentheses.
        txtCreateNameMax.text = "("  + LanguageManager.Instance.GetText("multiplayer_detail") + ")";
        txtCreatePasswordMax.text = "(" + LanguageManager.Instance.GetText("multiplayer_detail") + ")";

        txtAsia.text = LanguageManager.Instance.GetText("asia");
        txtUS.text = LanguageManager.Instance.GetText("us");
        txtEU.text = LanguageManager.Instance.GetText("eu");
        txtJapan.text = LanguageManager.Instance.GetText("japan");

    }

    private void HidePopUpBox() {
        // Runs in Start, after Awake has already looked up labels by path.
        popUpPassword.SetActive(false);
        popUpBox.SetActive(false);
    }

    private void ShowLobby() {
        // The transition sound plays even when the game mode matches neither case and no hook is
        // raised.
        uiAudio.OnUITransition();

        switch (DataManager.Instance.GetCurrentGameMode()) {
            case GameMode.LAN:
                if (OnShowLanLobby != null)
                    OnShowLanLobby(topBarText, server, quickGameBtn);
                break;
            case GameMode.ONLINE:
                if (OnShowOnlineLobby != null)
                    OnShowOnlineLobby(topBarText, server, quickGameBtn);
                break;
        }
    }

    public void LobbyButton(int _state) {
        if (OnLobbyButtonClick != null)
            OnLobbyButtonClick(_state);

        if (_state == 1) {
            if (OnLobbyStateToCreating != null)
                OnLobbyStateToCreating(textTitle, roomNameInput, passwordInput);
        }
        else if (_state == 2) {
            if (OnLobbyStateToFinding != null)
                OnLobbyStateToFinding(textTitle, nextBtn);
        }
    }

    public void SetServer(int _server) {
        // Passes the server index and the label to update; the subscriber decides what each index
        // means.
        if (OnSetServer != null)
            OnSetServer(_server, serverText);
    }
}
