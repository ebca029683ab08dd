/*
 * Runs the multiplayer waiting room: Start checks the target room's capacity, then the master
 * initialises at once while a client joins the room and initialises when
 * OnMultiplayerServerConnected arrives. Once the room fills, the master has every instance
 * exchange player data through NetworkPresetPlayerModel, and each instance acknowledges with a
 * PLAYERMODEL event. Pressing ready broadcasts a LOADGAME event; the master records each player's
 * flags in playerEvents and, when they pass its check, shows a start button that closes the room
 * and runs NetworkStartGame everywhere. The game object is added to the connection manager's
 * MessagesList in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerWaitingRoomController : MonoBehaviour {
	
	public MultiplayerWaitingManager waitingManager;
	
	private UIAudio uiAudio;
	
	private bool isDebug = true;
	
	private int nextSceneID = 10;
	
	/// <summary>
	/// isGameReady is set only through GameReady, which only the master reaches; isClickReady means
	/// the local player has pressed ready.
	/// </summary>
	private bool isGameReady;
	private bool isClickReady;
	
	private PlayerType playerID;

	private MultiplayerConnectionManager networkManager;
	private DataManager dataManager;
	private MultiplayerEvent playerEvents;

	/// <summary>
	/// Set only on the host path of Start, and checked instead of networkManager.Master when a
	/// guest disconnects.
	/// </summary>
	private bool isMaster;

	public void Awake() {
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

		dataManager = DataManager.Instance;
		networkManager = MultiplayerConnectionManager.Instance;
		networkManager.MessagesList.Add(gameObject);
		networkManager.RegisterRPC(gameObject, RPCEvent.PRESETSTARTGAME);
	}

	public void Start() {
		// If the chosen room is listed as full, Start shows the failure alert and returns before
		// joining or destroying the data object; an unlisted room falls through to the join.
		MultiplayerLobbyInfo[] lobbyList = networkManager.GetRoomList();
		for(int i=0;i<lobbyList.Length;i++) {
			if(lobbyList[i].RoomID == MultiplayerWaitingData.Instance.RoomID) {
				if(lobbyList[i].JoinedPlayer == lobbyList[i].MaxPlayer) {
					Debug.Log("MultiplayerWaitingRoom: Room is max before trying to join");
					OnMultiplayerFailedConnect();
					return;
				}
				break;
			}
		}

		// The host needs no join, so it sets its player before Init; a client's Init and SetPlayer
		// wait for the server-connected callback.
		if(networkManager.Master) {
			SetPlayer();
			Init();
			isMaster = true;
		}
		else {
			networkManager.JoinRoom(MultiplayerWaitingData.Instance.RoomID);
		}
		// RoomID is not read again in this class after this point.
		Destroy(MultiplayerWaitingData.Instance.gameObject);
	}
	
	public void Init() {
		List<MultiplayerEventType> eventList = new List<MultiplayerEventType>();
		eventList.Add(MultiplayerEventType.PLAYERMODEL);
		eventList.Add(MultiplayerEventType.LOADGAME);
		// playerEvents is sized by MaxPlayer and used by ResetPlayerReady and OnSyncEvent on the
		// master, so Init must run first.
		playerEvents = new MultiplayerEvent(networkManager.MaxPlayer, eventList);
		Debug.Log("Max Player: " + networkManager.MaxPlayer);
		waitingManager.UpdateScoreInfo();
		waitingManager.UpdateStadiumInfo();
		waitingManager.OnBackButtonClicked += ClickBackButton;
		waitingManager.OnNextButtonClicked += ClickNextButton;
	}
	
	private void ClickBackButton() {
		networkManager.LeftRoom();
		waitingManager.BackButtonClicked();
		uiAudio.OnButtonClicked();
	}

	/// <summary>
	/// The same button first means ready and later start; before isGameReady a click marks this
	/// player ready and broadcasts LOADGAME.
	/// </summary>
	private void ClickNextButton() {
		if(isGameReady) {
			if(networkManager.Master) {
				networkManager.CloseRoom();
				GameStart();
				uiAudio.OnButtonClicked();
			}
		}
		else {
			isClickReady = true;
			OnSyncReadyGame();
			uiAudio.OnButtonClicked();
		}
	}

	private void CloseMessageBox() {
		Debug.Log("Close Message Box");
		AlertMessageController.Instance.DestroyMessageBox(true);
	}

	private void CloseMessageBoxQuit() {
		Debug.Log("Close Message Box and back to menu");
		AlertMessageController.Instance.DestroyMessageBox(true);
		waitingManager.BackButtonClicked();
	}
	
	public void OnMultiplayerServerConnected() {
		Debug.Log("WaitingRoom: Server connected");
		Init();
		SetPlayer();
	}

	/// <summary>
	/// When the room fills, the master has everyone send player data; if the host pressed ready
	/// before the guest arrived, LOADGAME is sent again so the new guest receives it.
	/// </summary>
	public void OnMultiplayerJoinRoom() {
		if(networkManager.Master) {
			Debug.Log("Master: Player joined on room, current: " + networkManager.JoinedPlayer + ", " + networkManager.MaxPlayer);
			if(networkManager.JoinedPlayer == networkManager.MaxPlayer) {
				Debug.Log("Master: Room is max, start sync both side player data.");
				UpdateButtonStatus();
				networkManager.RPC(gameObject, "ReadySyncPlayerModel", MultiplayerRPC.All);
				if(isClickReady) {
					OnSyncReadyGame();
				}
			}
		}
	}

	/// <summary>
	/// Only the host reacts to a guest leaving, by clearing the guest's ready state and data before
	/// alerting.
	/// </summary>
	public void OnMultiplayerPlayerDisconnected() {
		if(isMaster) {
			Debug.Log("Player left room");
			ResetPlayerReady();
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
				   	LanguageManager.Instance.GetText("mes_multiplayer_7"),
			       	LanguageManager.Instance.GetText("ok"),
			       	string.Empty,
			       	CloseMessageBox);
		}
	}
	
	public void OnMultiplayerCloseRoom() {
		Debug.Log("Host left room");
		ResetPlayerReady();
		// Confirming this alert runs ClickBackButton, so the player leaves the room and goes back.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
				LanguageManager.Instance.GetText("mes_multiplayer_8"),
		       	LanguageManager.Instance.GetText("ok"),
		       	string.Empty,
		       	ClickBackButton);
	}

	public void OnMultiplayerFailedConnect() {
		// Closing this alert also navigates back through the waiting manager.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
				LanguageManager.Instance.GetText("mes_multiplayer_5"),
		       	LanguageManager.Instance.GetText("close"),
		       	string.Empty,
		       	CloseMessageBoxQuit);
	}

	private void SetPlayer() {
		playerID = (PlayerType)networkManager.PlayerID;
		dataManager.SetPlayerData(playerID, dataManager.GetPlayerStringData());
		waitingManager.UpdatePlayerInfo(playerID);
		Debug.Log("WaitingRoom PlayerID: " + networkManager.PlayerID + ", " + networkManager.MaxPlayer);
	}

	/// <summary>
	/// Mirrors the local ID, for example with MaxPlayer 2, PlayerID 1 gives 2 and PlayerID 2 gives
	/// 1.
	/// </summary>
	private PlayerType GetOpponentPlayerID() {
		return (PlayerType)(networkManager.MaxPlayer - networkManager.PlayerID + 1);
	}

	/// <summary>
	/// Clearing the opponent's LOADGAME flag means a new guest must send ready again before
	/// GameReady can fire; isGameReady false takes the start button away.
	/// </summary>
	private void ResetPlayerReady() {
		isGameReady = false;
		Debug.Log("Reset player ready: MaxPlayer: " + networkManager.MaxPlayer
		          + ", MyID: " + networkManager.PlayerID
				  + ", OpponenetID: " + (int)GetOpponentPlayerID());
		playerEvents.SetPlayerReady((int)GetOpponentPlayerID(), MultiplayerEventType.LOADGAME, false);
		waitingManager.ActiveReadyTap(GetOpponentPlayerID(), false);
		waitingManager.RemovePlayerData(GetOpponentPlayerID());
		UpdateButtonStatus();
	}
	
	private void GameSynced() {
		Debug.Log("Synchronous was done!!");
	}
	
	private void GameReady() {
		isGameReady = true;
		UpdateButtonStatus();
		Debug.Log("Ready to play game!!");
	}

	private void GameStart() {
		Debug.Log("Start to play game!!");
		networkManager.RPC(gameObject, "NetworkStartGame", MultiplayerRPC.All);
	}

	/// <summary>
	/// Shows waiting text or the ready button by the local click state, then the start button
	/// overrides both when the game is ready.
	/// </summary>
	private void UpdateButtonStatus() {
		if(isClickReady) {
			ShowWaiting();
		}
		else {
			ShowReadyButton();
		}
		if(isGameReady) {
			ShowStartButton();
		}
	}

	private void ShowWaiting() {
		waitingManager.ActiveWaitingText(true);
		waitingManager.ActiveNextButton(false);
		uiAudio.OnMessageBoxSpawn();
	}
	
	private void ShowReady(int targetPlayerID) {
		waitingManager.ActiveReadyTap((PlayerType)targetPlayerID, true);
		uiAudio.OnMessageBoxSpawn();
	}
	
	private void ShowReadyButton() {
		waitingManager.ActiveWaitingText(false);
		waitingManager.ActiveNextButton(true);
		uiAudio.OnMessageBoxSpawn();
	}
	
	private void ShowStartButton() {
		waitingManager.ActiveWaitingText(false);
		waitingManager.SetButtonTexttoStart();
		waitingManager.ActiveNextButton(true);
		uiAudio.OnMessageBoxSpawn();
	}

	/// <summary>
	/// Run on every instance via the master's RPC, so all players leave the waiting room together.
	/// </summary>
	[RPC] private void NetworkStartGame() {
		waitingManager.ActiveNextButton(false);
		waitingManager.NextButtonClicked();
	}
	//-------------------------------Event Management------------------------------
	[RPC] private void OnSyncEvent(int targetPlayerID, int eventType) {
		if(isDebug) {
			Debug.Log("ReceivedMessage:" + targetPlayerID + ", " + (MultiplayerEventType)eventType);
		}
		// Every instance shows the sender's ready tap for LOADGAME; PLAYERMODEL changes nothing
		// here.
		MultiplayerEventType multiplayerEventType = (MultiplayerEventType)eventType;
		switch(multiplayerEventType) {
		case MultiplayerEventType.LOADGAME:
			ShowReady(targetPlayerID);
			UpdateButtonStatus();
			break;
		default:
			break;
		}

		// Only the master stores the flag, then queries playerEvents with index 0; a true result
		// calls GameSynced for PLAYERMODEL or GameReady for LOADGAME.
		if(networkManager.Master) {
			playerEvents.SetPlayerReady(targetPlayerID, (MultiplayerEventType)eventType, true);
			
			switch((MultiplayerEventType)eventType) {
			case MultiplayerEventType.PLAYERMODEL:
				if(playerEvents.GetPlayerReady(0, MultiplayerEventType.PLAYERMODEL)) {
					GameSynced();
				}
				break;
			case MultiplayerEventType.LOADGAME:
				if(playerEvents.GetPlayerReady(0, MultiplayerEventType.LOADGAME)) {
					GameReady();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Called on all instances, each sending its own ID and player string to the other players
	/// only.
	/// </summary>
	[RPC] private void ReadySyncPlayerModel() {
		if(isDebug) {
			Debug.Log("Call ReadySyncPlayerModel");
		}
		networkManager.RPC(gameObject, "NetworkPresetPlayerModel", MultiplayerRPC.Others,
		                   networkManager.PlayerID,
		                   dataManager.GetPlayerStringData());
	}

	/// <summary>
	/// Stores the sender's data under its player type, refreshes its display and acknowledges with
	/// a PLAYERMODEL event.
	/// </summary>
	[RPC] private void NetworkPresetPlayerModel(int playerID, string playerData) {
		dataManager.SetPlayerData((PlayerType)playerID, playerData);
		waitingManager.UpdatePlayerInfo((PlayerType)playerID);
		Debug.Log("Preset: " + playerID + ", " + playerData);
		OnSyncPlayerModel();
	}
	
	private void OnSyncPlayerModel() {
		if(isDebug) {
			Debug.Log("Call OnSyncPlayerModel");
		}
		networkManager.RPC(gameObject, "OnSyncEvent", MultiplayerRPC.All, networkManager.PlayerID, (int)MultiplayerEventType.PLAYERMODEL);
	}
	
	/// <summary>
	/// Sent to all players, including the sender, so its own ready tap is shown too.
	/// </summary>
	private void OnSyncReadyGame() {
		if(isDebug) {
			Debug.Log("Call OnSyncReadyGame");
		}
		networkManager.RPC(gameObject, "OnSyncEvent", MultiplayerRPC.All, networkManager.PlayerID, (int)MultiplayerEventType.LOADGAME);
	}

	public void OnDestroy() {
		networkManager.MessagesList.Remove(gameObject);
	}
}
