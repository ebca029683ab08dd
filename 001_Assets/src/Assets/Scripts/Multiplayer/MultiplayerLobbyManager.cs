/*
 * Drives the multiplayer lobby screen, in LAN or online mode, by reacting to events raised by
 * MultiplayerLobbyView and passing the user's choices to outside listeners through Action
 * callbacks registered with the Add* methods. Screen changes are chained through UIController: a
 * panel is faded out, and a callback queued with AddOnCompleteTransition fades the next one in or
 * loads a scene. lobbyState decides what the back and next buttons do. totalRoomList holds the
 * list title at index 0 and one row per room after it, so every room loop starts at index 1.
 * Server choice, room creation, joining, random join, refresh and back are reported to the
 * listeners rather than handled here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MultiplayerLobbyManager : MonoBehaviour {

	private UIController uiController;
	private MultiplayerLobbyView multiplayerLobbyView;
	private UIAudio uiAudio;

	/// <summary>
	/// Callbacks fired towards outside code; each is null until a listener registers through the
	/// matching Add* method, so every call site checks for null first.
	/// </summary>
	private System.Action OnCreateRoomBtn;
	private System.Action<string> OnPhotonServerSelect;
	private System.Action<string,string,int,int> OnCreateRoom;
	private System.Action<string> OnJoinRoom;
	private System.Action OnRandomJoin;
	private System.Action OnBackBtn;
	private System.Action OnRefreshBtn;

	/// <summary>
	/// Index 0 is the room list title, added in Init; rooms occupy indices 1 and up, and DeleteRoom
	/// and ShowRoomList depend on this layout.
	/// </summary>
	private List<GameObject> totalRoomList = new List<GameObject>();
	private List<Button> allButtons = new List<Button>();
	private List<MultiplayerMyRoom> myRoomList = new List<MultiplayerMyRoom>();
	
	public PhotonServer currentServer;
	private MultiplayerType multiplayerType;
	private LobbyState lobbyState;
	private bool isDropDown;
	
	public GameObject roomListPrefab;
	public Sprite myRoomListEven;
	public Sprite myRoomListOdd;
	
	private string selectedRoom;
	private string selectedPassword;
	
	/// <summary>
	/// The scroll view's starting size, kept so each ShowRoomList can grow it from the same base
	/// instead of from the previous result.
	/// </summary>
	private Vector2 roomListSizeDeltaDefault;
	private Vector2 roomListSizeDeltaTemp;

	private ScoreSelectionController scoreSelectionController;
	private StadiumSelectionController stadiumSelectionController;


	/// <summary>
	/// Finds its collaborators by scene object name, shows refresh and hides next, records the room
	/// list size and shows the currency banner before subscribing to the view's events.
	/// </summary>
	private void Awake() {
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		multiplayerLobbyView = gameObject.transform.GetComponent<MultiplayerLobbyView>();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		scoreSelectionController = GameObject.Find("MultiplayerLobby").GetComponent<ScoreSelectionController>();
		stadiumSelectionController = GameObject.Find("MultiplayerLobby").GetComponent<StadiumSelectionController>();

		multiplayerLobbyView.nextBtn.gameObject.SetActive(false);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(true);

		roomListSizeDeltaDefault = multiplayerLobbyView.roomListScrollView.sizeDelta;
		roomListSizeDeltaTemp = multiplayerLobbyView.roomListScrollView.sizeDelta;

		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0.0f);

		AddEventListener();
	}

	private void AddEventListener() {
		multiplayerLobbyView.OnShowLanLobby += LanLobby;
		multiplayerLobbyView.OnShowOnlineLobby += OnlineLobby;
		multiplayerLobbyView.OnSetServer += SetServer;
		multiplayerLobbyView.OnLobbyButtonClick += LobbyButton;
		multiplayerLobbyView.OnLobbyStateToCreating += LobbyStateToCreatingUI;
		multiplayerLobbyView.OnLobbyStateToFinding += LobbyStateToFindingUI;
	}

	private void Start() {
		Init();
	}

	/// <summary>
	/// Runs in Start, after every Awake, and must run before ShowRoomList so that the title sits at
	/// index 0 of totalRoomList.
	/// </summary>
	private void Init() {
		totalRoomList.Add(multiplayerLobbyView.roomListTitle.gameObject);

		scoreSelectionController.SetDataReference ();
		scoreSelectionController.OnUpdateUI += () => {
			uiController.ActivateUI(true, "ScoreTextFade");
		};
		scoreSelectionController.InitUI(multiplayerLobbyView.points);
		// Dragging right on the score area selects the next score, but on the stadium area below
		// dragging right selects the previous stadium.
		multiplayerLobbyView.touchAreaScore.OnDragtoRight += scoreSelectionController.OnSelectNext;
		multiplayerLobbyView.touchAreaScore.OnDragtoLeft += scoreSelectionController.OnSelectPrevious;

		stadiumSelectionController.SetDataReference ();
		stadiumSelectionController.SetScrollingObject (multiplayerLobbyView.stadiumPicture);
		stadiumSelectionController.OnUpdateUI += () => {
			uiController.ActivateUI(true, "StadiumTextFade");
		};
		stadiumSelectionController.InitUI(multiplayerLobbyView.countryName, multiplayerLobbyView.stadiumName);
		multiplayerLobbyView.touchAreaStadium.OnDragtoRight += stadiumSelectionController.OnSelectPrevious;
		multiplayerLobbyView.touchAreaStadium.OnDragtoLeft += stadiumSelectionController.OnSelectNext;
	}

	/// <summary>
	/// LAN mode hides the server selector and the quick game button; unlike OnlineLobby, it
	/// notifies no server listener.
	/// </summary>
	private void LanLobby(RectTransform _topBarText, RectTransform _server, RectTransform _quickGameBtn) {
		_topBarText.GetComponent<Text>().text = LanguageManager.Instance.GetText("multiplayer_lan");
		_server.gameObject.SetActive(false);
		_quickGameBtn.gameObject.SetActive(false);

		MainBtnState();
	}

	private void OnlineLobby(RectTransform _topBarText, RectTransform _server, RectTransform _quickGameBtn) {
		_topBarText.GetComponent<Text>().text = LanguageManager.Instance.GetText("multiplayer_online");
		_server.gameObject.SetActive(true);
		_quickGameBtn.gameObject.SetActive(true);
		InitServer();

		MainBtnState();
	}

	/// <summary>
	/// Online mode always starts on the Asia server, closes the drop-down and reports that host to
	/// the server listener.
	/// </summary>
	private void InitServer() {
		currentServer = PhotonServer.ASIA;
		multiplayerLobbyView.serverText.text = LanguageManager.Instance.GetText("multiplayer_asia");
		ServerDropDown(false);
		if(OnPhotonServerSelect != null) OnPhotonServerSelect("app-asia.exitgamescloud.com");
	}

	/// <summary>
	/// Codes 1 to 4 pick US, EU, Asia and Japan; each updates the label, closes the drop-down and
	/// reports the host name. Any other code changes no server but still plays the click and
	/// rewires the buttons.
	/// </summary>
	private void SetServer(int _server, Text _serverText) {
		uiAudio.OnButtonClicked();

		switch(_server) {
			case 1:
				currentServer = PhotonServer.US;
				_serverText.text = LanguageManager.Instance.GetText("multiplayer_us");
                ServerDropDown(false);
                if(OnPhotonServerSelect != null) OnPhotonServerSelect("app-us.exitgamescloud.com");
				break;
			case 2:
				currentServer = PhotonServer.EU;
				_serverText.text = LanguageManager.Instance.GetText("multiplayer_eu");
                ServerDropDown(false);
                if(OnPhotonServerSelect != null) OnPhotonServerSelect("app-eu.exitgamescloud.com");
				break;
			case 3:
				currentServer = PhotonServer.ASIA;
				_serverText.text = LanguageManager.Instance.GetText("multiplayer_asia");
                ServerDropDown(false);
                if(OnPhotonServerSelect != null) OnPhotonServerSelect("app-asia.exitgamescloud.com");
				break;
			case 4:
				currentServer = PhotonServer.JAPAN;
				_serverText.text = LanguageManager.Instance.GetText("multiplayer_japan");
                ServerDropDown(false);
                if(OnPhotonServerSelect != null) OnPhotonServerSelect("app-jp.exitgamescloud.com");
				break;
		}
		
		MainBtnState();
	}

	private void ServerDropDown() {
		ServerDropDown(!isDropDown);
	}

	/// <summary>
	/// The click sound plays only when the box opens, not when it closes.
	/// </summary>
	private void ServerDropDown(bool _isDropDown) {
		isDropDown = _isDropDown;
		
		if(isDropDown == true) {
			uiController.ActivateUI(isDropDown, "DropDownBox");
			uiAudio.OnButtonClicked();
		}
		else {
			uiController.ActivateUI(isDropDown, "DropDownBox");
		}
	}

	/// <summary>
	/// Dispatches view button codes: 1 reports the create room button, 2 returns from creating to
	/// finding, 3 toggles the server box, 101 creates, 102 joins the selected room, 103 joins at
	/// random and 999 reports refresh. Any other code does nothing.
	/// </summary>
	private void LobbyButton(int _state) {
		switch(_state) {
			case 1:
				if(OnCreateRoomBtn != null) OnCreateRoomBtn();
				break;
			case 2:
				// The state is set before the transition ends, so MainBtnState, run by the
				// completion callback, wires the back button for finding.
				lobbyState = LobbyState.FINDING;
				
				uiController.ActivateUI(false, "Creating");
				uiAudio.OnUITransition();
				uiController.AddOnCompleteTransition(LobbyStateToFinding);
				break;
			case 3:
				ServerDropDown();
				break;
			case 101:
				CreateRoom();
				break;
			case 102:
				CheckHasPasswordJoinRoom();
				break;
			case 103:
				RandomJoin();
				break;
			case 999:
				if(OnRefreshBtn != null) OnRefreshBtn();
				break;
		}
	}

	/// <summary>
	/// Mirror of code 2: fades out the Finding panel and queues LobbyStateToCreating to run when
	/// that fade completes.
	/// </summary>
	public void CreateRoomButton() {
		lobbyState = LobbyState.CREATING;

		uiController.ActivateUI(false, "Finding");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(LobbyStateToCreating);
	}
	
	/// <summary>
	/// Each step removes itself from OnCompleteTransition first so that it runs only once, then
	/// queues the completion step that shows next, hides refresh and rewires the buttons.
	/// </summary>
	private void LobbyStateToCreating() {
		uiController.OnCompleteTransition -= LobbyStateToCreating;
		
		uiController.ActivateUI(true, "Creating");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(OnLobbyStateToCreatingComplete);
	}

	private void LobbyStateToCreatingUI(RectTransform _textTitle, InputField _roomNameInput, InputField _passwordInput) {
		_textTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("create_room");
		_roomNameInput.text = string.Empty;
		_passwordInput.text = string.Empty;
	}

	private void OnLobbyStateToCreatingComplete() {
		multiplayerLobbyView.nextBtn.gameObject.SetActive(true);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(false);
		
		MainBtnState();
		uiController.OnCompleteTransition -= OnLobbyStateToCreatingComplete;
	}

	/// <summary>
	/// Clears every pending transition callback instead of removing only itself, then fades in
	/// Finding.
	/// </summary>
	private void LobbyStateToFinding() {
		uiController.ClearOnCompleteTrasition();
		
		uiController.ActivateUI(true, "Finding");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(OnLobbyStateToFindingComplete);
	}

	private void LobbyStateToFindingUI(RectTransform _textTitle, RectTransform _nextBtn) {
		_textTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("lobby");
		_nextBtn.gameObject.SetActive(false);
	}
	
	private void OnLobbyStateToFindingComplete() {
		MainBtnState();
		uiController.OnCompleteTransition -= OnLobbyStateToFindingComplete;
	}

	/// <summary>
	/// RemoveAllListeners runs before each AddListener so that repeated calls do not stack
	/// duplicate handlers. In CREATING, back returns to finding and next creates the room (code
	/// 101). In FINDING, only back is rewired, to leave the lobby; next is hidden there. Any other
	/// state changes nothing.
	/// </summary>
	private void MainBtnState() {
		switch(lobbyState) {
			case LobbyState.CREATING:
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.RemoveAllListeners();
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(() => BackBtnStateCreating());
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);

				multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.RemoveAllListeners();
				multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.AddListener(() => LobbyButton(101));
				multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);
				break;
			case LobbyState.FINDING:
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.RemoveAllListeners();
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(() => BackBtnStateFinding());
				multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);
				break;
		}
	}

	private void BackBtnStateCreating() {
		multiplayerLobbyView.nextBtn.gameObject.SetActive(false);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(true);
		LobbyButton(2);
	}

	/// <summary>
	/// Reports back to listeners, fades out Finding, hides the currency banner, and returns to the
	/// menu only once that fade completes.
	/// </summary>
	public void BackBtnStateFinding() {
		if(OnBackBtn != null) OnBackBtn();

		uiController.ActivateUI(false, "Finding");
		uiAudio.OnUITransition();

		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);

		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(BackBtnStateFindingCallback);
	}

	private void BackBtnStateFindingCallback() {
		uiController.OnCompleteTransition -= BackBtnStateFindingCallback;
		
		SceneManager.GetInstance().BackToMenu();
	}

	/// <summary>
	/// An empty or null room name leaves the screen as it is. Otherwise the listener receives the
	/// name, the password, the winning score and the stadium id, and level 6 loads after the
	/// Creating panel fades out.
	/// </summary>
	private void CreateRoom() {
		MainBtnState();
		
		if(!string.IsNullOrEmpty(multiplayerLobbyView.roomNameInput.text)) {
			uiController.ActivateUI(false, "Creating");
			uiAudio.OnUITransition();

			if(OnCreateRoom != null) OnCreateRoom(multiplayerLobbyView.roomNameInput.text, multiplayerLobbyView.passwordInput.text, scoreSelectionController.GetWinningScore(), stadiumSelectionController.GetStadiumId());

			// To Hide Currency Resource
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);

			uiController.ClearOnCompleteTrasition();
			uiController.AddOnCompleteTransition(SceneChange);
		}
	}

	/// <summary>
	/// Finds the row whose room ID matches the selection; entries without MultiplayerRoomInfo, such
	/// as the title, are skipped. An open room is joined at once, and a room with a password opens
	/// the password pop-up.
	/// </summary>
	private void CheckHasPasswordJoinRoom() {
		if (!string.IsNullOrEmpty(selectedRoom)) {
			foreach (GameObject roomInfo in totalRoomList) {
				if (roomInfo.GetComponent<MultiplayerRoomInfo>() && roomInfo.GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
					if (!roomInfo.GetComponent<MultiplayerRoomInfo>().hasPassword) {
						JoinRoom();
					}
					else {
						JoinRoomConfirmPassword(roomInfo.GetComponent<MultiplayerRoomInfo>().password);
					}
				}
			}
		}
	}

	private void JoinRoom() {
		Debug.Log("Room Joined");
		if(OnJoinRoom != null) OnJoinRoom(selectedRoom);
	}

	private void JoinRoomConfirmPassword(string _password) {
		multiplayerLobbyView.popUpBox.SetActive(true);
		multiplayerLobbyView.popUpPassword.SetActive(true);
		multiplayerLobbyView.popUpPasswordInvalidPassword.SetActive(false);
		uiController.ActivateUI(true, "PopUpPassword");

		// The room's password is kept so PopUpBoxBtn can compare it with what the user types.
		selectedPassword = _password;
	}

	/// <summary>
	/// Code 1 compares the typed text with the stored password. On a match it closes the pop-up,
	/// clears the input and the stored password, and joins. On a mismatch it shows the invalid
	/// password message and plays its animation. Code 2 fades the pop-up out and resets it in
	/// PopUpBoxBtnCancel.
	/// </summary>
	public void PopUpBoxBtn(int _state) {
		switch(_state) {
			case 1:
				if(multiplayerLobbyView.popUpPasswordInput.text == selectedPassword) {
					multiplayerLobbyView.popUpBox.SetActive(false);
					multiplayerLobbyView.popUpPasswordInput.text = string.Empty;
					selectedPassword = null;
					JoinRoom();
				}
				else {
					multiplayerLobbyView.popUpPasswordInvalidPassword.SetActive(true);
					multiplayerLobbyView.popUpPasswordInvalidPassword.GetComponent<Animation>().Play();
				}
				break;
			case 2:
				uiController.ActivateUI(false, "PopUpPassword");

				uiController.ClearOnCompleteTrasition();
				uiController.AddOnCompleteTransition(PopUpBoxBtnCancel);
				break;
		}
	}

	/// <summary>
	/// Resets the pop-up once the fade ends: the password panel stays active for the next use, the
	/// box is hidden, and the input and stored password are cleared.
	/// </summary>
	private void PopUpBoxBtnCancel() {
		uiController.OnCompleteTransition -= PopUpBoxBtnCancel;

		multiplayerLobbyView.popUpPassword.SetActive(true);
		multiplayerLobbyView.popUpBox.SetActive(false);
		multiplayerLobbyView.popUpPasswordInput.text = string.Empty;
		selectedPassword = null;
	}

	private void RandomJoin() {
		Debug.Log("Random Joined");
		if(OnRandomJoin != null) OnRandomJoin();
	}

	/// <summary>
	/// Public counterpart of the end of CreateRoom: fades out Finding, hides the banner, and loads
	/// level 6 once the fade completes.
	/// </summary>
	public void JoinChangeScene() {
		uiController.ActivateUI(false, "Finding");
		uiAudio.OnUITransition();

		// To Hide Currency Resource
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0.0f);

		uiController.ClearOnCompleteTrasition();
		uiController.AddOnCompleteTransition(SceneChange);
	}

	/// <summary>
	/// Rebuilds the rows from scratch. The scroll area grows by 64 for each room beyond five, for
	/// example 8 rooms add 3 × 64 = 192 to the default height. Row i, starting at 1, is placed one
	/// row height below entry i − 1, which is the title when i is 1. Odd i gets myRoomListOdd and
	/// even i gets myRoomListEven. Each row is numbered i and highlighted only if its ID matches
	/// selectedRoom.
	/// </summary>
	public void ShowRoomList(List<MultiplayerRoomInfo> _roomInfos) {
		DeleteRoom();

		roomListSizeDeltaTemp = roomListSizeDeltaDefault;
		
		if(_roomInfos.Count > 5) {
			roomListSizeDeltaTemp.y += 64 * (_roomInfos.Count - 5);
		}
		
		multiplayerLobbyView.roomListScrollView.sizeDelta = roomListSizeDeltaTemp;
		
		for(int i = 1; i <= _roomInfos.Count; ++i) {
			AddNewRoom(
				_roomInfos[i - 1].roomID,
				_roomInfos[i - 1].roomName,
				_roomInfos[i - 1].password,
				_roomInfos[i - 1].matchType,
				_roomInfos[i - 1].hostName);

			Vector3 temp = totalRoomList[i - 1].transform.position;
			float pos = temp.y - totalRoomList[i - 1].GetComponent<RectTransform>().rect.height;
			
			int a = i % 2;
			
			//Set Sprite
			if(a == 1) {
				totalRoomList[i].GetComponent<Image>().sprite = myRoomListOdd;
			}
			else {
				totalRoomList[i].GetComponent<Image>().sprite = myRoomListEven;
			}

			totalRoomList[i].transform.position = new Vector3(temp.x, pos, temp.z);

			totalRoomList[i].GetComponent<MultiplayerMyRoom>().SetRoomNumber(i.ToString());
			
			if(totalRoomList[i].GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().OnSelected();
			}
			else {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().OnDeselect();
			}
		}

		// With no rooms the selection is cleared. With rooms but no selection, the first row,
		// index 1, is highlighted.
		if(_roomInfos.Count >= 1) {
			if(selectedRoom == null) {
				totalRoomList[1].GetComponent<MultiplayerMyRoom>().OnSelected();
			}
		}
		else {
			selectedRoom = null;
		}


	}

	/// <summary>
	/// The prefab is parented to the scroll view with unit scale, filled through its
	/// MultiplayerMyRoom setters and appended after the existing rows.
	/// </summary>
	private void AddNewRoom(string _uniqueID, string _roomName, string _password, int _matchType, string _hostName) {
		GameObject myRoomList = Instantiate(roomListPrefab) as GameObject;
		myRoomList.transform.SetParent(multiplayerLobbyView.roomListScrollView);
		myRoomList.transform.localScale = Vector3.one;
		
		MultiplayerMyRoom mr = myRoomList.GetComponent<MultiplayerMyRoom>();
		mr.SetUniqueID(_uniqueID);
		mr.SetRoomName(_roomName);
		mr.SetPassword(_password);
		mr.SetMatchType(_matchType);
		mr.SetHostName(_hostName);
		
		totalRoomList.Add(myRoomList);
	}

	/// <summary>
	/// Always removes index 1 until only the title at index 0 is left; for example 4 entries give 3
	/// removals.
	/// </summary>
	private void DeleteRoom() {
		int len = totalRoomList.Count;
		
		for(int i = 1; i < len; ++i) {
			GameObject mlr = totalRoomList[1];
			
			totalRoomList.RemoveAt(1);
			Destroy(mlr);
		}
	}

	/// <summary>
	/// Stores the chosen ID and shows the selected marker only on matching rows, starting at 1 to
	/// skip the title.
	/// </summary>
	public void OnRoomSelected(string _myRoomList) {
		selectedRoom = _myRoomList;

		for(int i = 1; i < totalRoomList.Count; ++i) {
			if(totalRoomList[i].GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().selected.SetActive(true);
			}
			else {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().selected.SetActive(false);
			}
		}
	}
	
	public void SceneChange() {
		uiController.OnCompleteTransition -= SceneChange;
		
		SceneManager.GetInstance().LoadLevel(6, false);
	}

	/// <summary>
	/// Each Add* method ignores null, and removes the callback before adding it, so registering the
	/// same delegate twice still leaves a single subscription.
	/// </summary>
	public void AddOnCreateRoomBtn(System.Action _callback) {
		if(_callback != null) {
			OnCreateRoomBtn -= _callback;
			OnCreateRoomBtn += _callback;
		}
	}

	public void AddOnPhotonServerSelect(System.Action<string> _callback) {
		if(_callback != null) {
			OnPhotonServerSelect -= _callback;
			OnPhotonServerSelect += _callback;
		}
	}

	public void AddOnCreateRoom(System.Action<string, string, int, int> _callback) {
		if(_callback != null) {
			OnCreateRoom -= _callback;
			OnCreateRoom += _callback;
		}
	}

	public void AddOnJoinRoom(System.Action<string> _callback) {
		if(_callback != null) {
			OnJoinRoom -= _callback;
			OnJoinRoom += _callback;
		}
	}

	public void AddOnRandomJoin(System.Action _callback) {
		if(_callback != null) {
			OnRandomJoin -= _callback;
			OnRandomJoin += _callback;
		}
	}

	public void AddOnBackBtn(System.Action _callback) {
		if(_callback != null) {
			OnBackBtn -= _callback;
			OnBackBtn += _callback;
		}
	}

	public void AddOnRefreshBtn(System.Action _callback) {
		if(_callback != null) {
			OnRefreshBtn -= _callback;
			OnRefreshBtn += _callback;
		}
	}
}
