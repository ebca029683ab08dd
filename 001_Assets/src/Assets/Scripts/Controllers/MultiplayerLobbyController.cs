/*
 * Drives the multiplayer lobby screen: it connects through the shared MultiplayerConnectionManager
 * according to its Mode, registers this game object in the manager's message list, and wires the
 * lobby view's buttons to its handlers. Room lists come from the manager as MultiplayerLobbyInfo
 * entries whose custom properties carry password, host, score and stadium, and are mapped to
 * MultiplayerRoomInfo for display. Creating or joining a room writes the winning score and stadium
 * into DataManager, and joining also stores the room ID in MultiplayerWaitingData before the view
 * changes scene. The networkEnable flag gates room creation and random join.
 */
using System.Collections;
using System.Collections.Generic;
using Galretix.Framework.Util;
using UnityEngine;

/// <summary>
/// MultiplayerLobbyController class.
/// Use to keep connect to server and show the room list
/// If connect to ONLINE server, also can change server and random join
/// </summary>
public class MultiplayerLobbyController : MonoBehaviour {

    public MultiplayerLobbyManager lobbyView;

    private MultiplayerConnectionManager networkManager;
    private UIAudio uiAudio;
    /// <summary>
    /// Starts false and is set only by OnMultiplayerServerConnected and OnMultiplayerFailedConnect,
    /// so create-room and random join show the no-internet alert until a connection is reported.
    /// </summary>
    private bool networkEnable;

    /// <summary>
    /// Prefix for the version string sent on connect; Start appends DataManager's GameVersion, so a
    /// version of "1.2" gives "JumpSmash2015-1.2".
    /// </summary>
    private string gameVersion = "JumpSmash2015-";
    private string photonAppID = string.Empty;

    /// <summary>
    /// Initialize MultiplayerLobby view
    /// </summary>
    public void Start()
    {
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

        gameVersion += DataManager.Instance.GameVersion;
        photonAppID = DataManager.Instance.PhotonAppId;

        networkManager = Singleton<MultiplayerConnectionManager>.Instance;
        // Registered here and removed in OnDestroy, so the two calls must stay paired.
        networkManager.MessagesList.Add(gameObject);

        // Only ONLINE mode wires server selection and random join; in LAN mode those view
        // callbacks stay unset.
        switch (networkManager.Mode)
        {
            case MultiplayerMode.LAN:
                networkManager.ConnectServer(25002, gameVersion);
                break;
            case MultiplayerMode.ONLINE:
                // Connects to a fixed default server at once, and OnPhotonServerSelect also starts
                // its own delayed refresh, so ONLINE mode runs two refreshes on startup.
                OnPhotonServerSelect("app-asia.exitgamescloud.com");

                lobbyView.AddOnPhotonServerSelect((string server) => OnPhotonServerSelect(server));
                lobbyView.AddOnRandomJoin(() => OnRandomJoin());
                break;
        }

        lobbyView.AddOnCreateRoomBtn(() => OnCreateRoomPressed());
        lobbyView.AddOnCreateRoom((roomName, password, score, stadiumID) => OnCreateRoom(roomName, password, score, stadiumID));
        lobbyView.AddOnJoinRoom((roomID) => OnJoinRoom(roomID));
        lobbyView.AddOnBackBtn(() => OnBackToMenu());
        lobbyView.AddOnRefreshBtn(() => OnRefreshButtonPresed());

        // The room list is shown once on start; later updates come only from the refresh button or
        // a server change.
        StartCoroutine(RefreshRoomList());
    }

    public void Update()
    {
    }
    #region NetworkManager Function

    /// <summary>
    /// Refresh the room list after 1 second
    /// </summary>
    public IEnumerator RefreshRoomList()
    {
        // Waits one second so the room list is read after the connect call made in Start or
        // OnPhotonServerSelect, not in the same frame.
        yield return new WaitForSeconds(1);
        Debug.Log("Refresh room list");
        UpdateRoomList();
    }

    /// <summary>
    /// Raises the refresh button preesd event.
    /// </summary>
    public void OnRefreshButtonPresed()
    {
        UpdateRoomList();
    }

    /// <summary>
    /// Get room list from server and map to view data
    /// </summary>
    public void UpdateRoomList()
    {
        // The manager may return null, in which case an empty list is still passed to the view.
        MultiplayerLobbyInfo[] lobbyInfo = networkManager.GetRoomList();

        List<MultiplayerRoomInfo> roomList = new List<MultiplayerRoomInfo>();

        if (lobbyInfo != null)
        {
            for (int i = 0; i < lobbyInfo.Length; i++)
            {
                MultiplayerRoomInfo info = new MultiplayerRoomInfo();
                info.roomID = lobbyInfo[i].RoomID;
                info.roomName = lobbyInfo[i].RoomName;
                // These keys and casts must match the types written in OnCreateRoom: strings for
                // password and host, ints for score and stadium.
                info.password = (string)lobbyInfo[i].CustomProperties["password"];
                info.hostName = (string)lobbyInfo[i].CustomProperties["host"];
                info.matchType = (int)lobbyInfo[i].CustomProperties["score"];
                info.stadium = (int)lobbyInfo[i].CustomProperties["stadium"];
                roomList.Add(info);
            }
        }

        lobbyView.ShowRoomList(roomList);
    }

    /// <summary>
    /// if host press to create room, 
    /// go to the create room page
    /// </summary>
    public void OnCreateRoomPressed()
    {
        if (networkEnable)
        {
            lobbyView.CreateRoomButton();
        }
        else
        {
            AlertNoInternet();
        }
    }
    
    /// <summary>
    /// Raises the create room event.
    /// </summary>
    public void OnCreateRoom(string roomName, string password, int score, int stadiumID)
    {
        // The property keys written here are the ones UpdateRoomList, OnJoinRoom and
        // CheckRandomJoin read back.
        Hashtable table = new Hashtable();
        table.Add("password", password);
        table.Add("host", DataManager.Instance.GetThisCharacterData().FullName);
        table.Add("score", score);
        table.Add("stadium", stadiumID);

        // An empty name is replaced by a default title; the room is capped at two players.
        networkManager.CreateRoom(roomName == string.Empty ? "Come and challenge me!!" : roomName, 2, table);

        // The host stores the same score and stadium locally that joiners will read from the room
        // properties.
        SetMatch(score, stadiumID);
    }

    /// <summary>
    /// Raises the join room event.
    /// </summary>
    /// <param name="roomID">Room ID.</param>
    public void OnJoinRoom(string roomID)
    {
        // Fetches a fresh list rather than reusing the displayed one, then scans linearly for the
        // first entry with a matching ID.
        MultiplayerLobbyInfo[] message = networkManager.GetRoomList();

        MultiplayerLobbyInfo info = null;
        for (int i = 0; i < message.Length; i++)
        {
            if (message[i].RoomID == roomID)
            {
                info = message[i];
                break;
            }
        }

        if (info != null)
        {
            Debug.Log("MultiplayerLobbyController trying to join room: " + info.JoinedPlayer + ", " + info.MaxPlayer);
            // Joining goes ahead only while JoinedPlayer is below MaxPlayer; a full room and a
            // vanished room each show a different alert.
            if (info.JoinedPlayer < info.MaxPlayer)
            {
                Debug.Log("Lobby Join Room ID: " + roomID + ", " + info.CustomProperties["score"] + ", " + info.CustomProperties["stadium"]);

                SetMatch((int)info.CustomProperties["score"], (int)info.CustomProperties["stadium"]);

                // The room ID is handed to MultiplayerWaitingData for use after the scene change.
                Singleton<MultiplayerWaitingData>.Instance.RoomID = roomID;
                lobbyView.JoinChangeScene();
            }
            else
            {
                Debug.Log("MultiplayerLobbyController: Unable to join, room is full");

                AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                                                                    LanguageManager.Instance.GetText("mes_multiplayer_1"),
                                                                    LanguageManager.Instance.GetText("close"),
                                                                    string.Empty,
                                                                    () => CloseMessageBox(),
                                                                    null,
                                                                    true);
            }
        }
        else
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                                                                LanguageManager.Instance.GetText("mes_multiplayer_2"),
                                                                LanguageManager.Instance.GetText("close"),
                                                                string.Empty,
                                                                () => CloseMessageBox(),
                                                                null,
                                                                true);
        }
    }

    /// <summary>
    /// back to menu and disconnect from the server
    /// </summary>
    public void OnBackToMenu()
    {
        Debug.Log("Back to menu");
        networkManager.Disconnect();
    }

    /// <summary>
    /// Raises the photon server select event.
    /// </summary>
    public void OnPhotonServerSelect(string server)
    {
        Debug.Log("MultiplayerLobbyController: Change server to: " + server);
        // Reconnects to the chosen server on a fixed port with the same version string and app ID,
        // then schedules a refresh.
        networkManager.ConnectServer(server, 5055, gameVersion, photonAppID);
        StartCoroutine(RefreshRoomList());
    }

    /// <summary>
    /// Raises the random join event.
    /// </summary>
    public void OnRandomJoin()
    {
        if (networkEnable)
        {
            StartCoroutine(CheckRandomJoin());
        }
        else
        {
            AlertNoInternet();
        }
    }

    /// <summary>
    /// Checks the random join.
    /// </summary>
    public IEnumerator CheckRandomJoin()
    {
        // waiting for the message box lobby
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
																LanguageManager.Instance.GetText("mes_multiplayer_3"),
																string.Empty,
																string.Empty,
                                                                null,
                                                                null,
                                                                true);

        // The dialog's first button is hidden so the search cannot be dismissed while it runs.
        AlertMessageController.Instance.SetButton1Active(false);
        // Waits a random one to three seconds before reading the room list.
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        MultiplayerLobbyInfo[] infos = networkManager.GetRoomList();

        // random holds the last index tried and starts at -1; count limits the search to one pass
        // over the list.
        int random = -1;
		int count = 0;
		bool isFailed = true;

		// With no rooms the loop is skipped and isFailed stays true, so the failure message is
		// shown.
		if (infos.Length > 0)
		{
			do
			{
				// The first pick is a random index, and each later pick steps forward and wraps:
				// with 4 rooms and a first pick of 2, the order is 2, 3, 0, 1, then count reaches
				// 4 and the loop ends.
				int getRandom = (random < 0 ? Random.Range(0, infos.Length) : random + 1) % infos.Length;
                count++;
				random = getRandom;
                Debug.Log("Random: " + random);

				// A room is taken as open when its password property compares equal to
				// string.Empty here; the first open room found ends the search.
				if (infos[random].CustomProperties["password"] == (object)string.Empty)
				{
					isFailed = false;
					AlertMessageController.Instance.ModifyMessageBox("Room found, preparing to join the room...", string.Empty, string.Empty, false, false, false, null, null);
					// Pauses so the "room found" text is visible before OnJoinRoom runs, which may
					// itself show a full-room or not-found alert.
					yield return new WaitForSeconds(0.8f);

					OnJoinRoom(infos[random].RoomID);

					break;
				}
				
			}
			while (count < infos.Length);

		}

		// isFailed is cleared only when an open room was found, whatever OnJoinRoom then did.
		if (isFailed)
		{
			AlertMessageController.Instance.ModifyMessageBox("Failed to join the room, please try again",
																"Close",
																string.Empty,
																true,
																false,
																false,
																() => CloseMessageBox(),
																null);
		}
    }
    
    /// <summary>
    /// Raises the choose match event.
    /// </summary>
    /// <param name="score">Score.</param>
    private void SetMatch(int score, int stadiumID)
    {
        // Both values go to DataManager, which the match is expected to read after the scene
        // change.
        DataManager.Instance.OnSaveSelectedWinningScore(score);
        DataManager.Instance.StadiumID = stadiumID;
    }

    /// <summary>
    /// Alert that there is no network connection.
    /// </summary>
    private void AlertNoInternet()
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, 
                                                                LanguageManager.Instance.GetText("mes_multiplayer_4"),
                                                                LanguageManager.Instance.GetText("close"),
                                                                string.Empty,
                                                                () => CloseMessageBox(),
                                                                null,
                                                                true);
    }

    /// <summary>
    /// close the message box
    /// </summary>
    private void CloseMessageBox()
    {
		AlertMessageController.Instance.DestroyMessageBox(true);
    }

    /// <summary>
    /// close the message box and reset the back button state
    /// </summary>
    private void CloseMessageBoxQuit()
    {
        AlertMessageController.Instance.DestroyMessageBox(true);
        // Used for the failed-connect alert, where the back button state also has to be restored.
        lobbyView.BackBtnStateFinding();
    }

    /// <summary>
    /// Ping test
    /// </summary>
    /// <returns></returns>
    private IEnumerator PingTest()
    {
        // Samples the ping five times, 0.2 seconds apart, and logs the integer average.
        int count = 5;
        int average = 0;
        for(int i = 0; i < count; i++)
        {
            Debug.Log("Ping: " + PhotonNetwork.GetPing());
            // GetPing is called separately for the log and the sum, so the logged value can differ
            // from the one added.
            average += PhotonNetwork.GetPing();
            yield return new WaitForSeconds(0.2f);
        }
        // Integer division truncates: samples 40, 42, 41, 43 and 45 sum to 211, logged as 42.
        Debug.Log("Average ping: " + (average / count));
    }
    #endregion
    
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public void OnDestroy()
    {
        networkManager.MessagesList.Remove(gameObject);
    }

    /// <summary>
    /// Raises the multiplayer server connected event.
    /// </summary>
    public void OnMultiplayerServerConnected()
    {
        // Enables the create-room and random-join actions.
        networkEnable = true;
    }

    /// <summary>
    /// Raises the multiplayer failed connect event.
    /// </summary>
    public void OnMultiplayerFailedConnect()
    {
        // Clears the flag so later create and random-join presses show the no-internet alert
        // instead of contacting the server.
        networkEnable = false;
        // show alert message box
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                                                                LanguageManager.Instance.GetText("mes_multiplayer_5"),
                                                                LanguageManager.Instance.GetText("close"),
                                                                string.Empty,
                                                                () => CloseMessageBoxQuit(),
                                                                null,
                                                                true);
    }
}
