/*
 * Keeps a two-player match in step across the network by relaying gameplay events between the
 * local GameController and MultiGameplayController and the other peer through
 * MultiplayerConnectionManager RPCs. Local gameplay callbacks broadcast an OnSyncEvent carrying
 * this peer's id and an event type. OnSyncEvent records that flag in a MultiplayerEvent table and,
 * on the master, fires the matching Network* RPC once the index-0 flag for that event reads true.
 * The Network* handlers apply the result to the gameplay controller and clear the flags so the
 * next occurrence is gated again. Swipes carry a phase counter that advances on each player-state
 * change, and three timeout handlers escalate from a poor-connection marker to a waiting dialog
 * and then an exit prompt.
 */
using UnityEngine;
using Galretix.Framework.Util;
using PlayerTags;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MultiplayerInGameController : MonoBehaviour {

    /// <summary>
    /// Both controllers must be assigned before Awake runs, because Awake subscribes to their
    /// events at once; an unassigned reference throws there.
    /// </summary>
    public GameController gameController;
    public MultiGameplayController gamePlayController;
    public GameObject networkMessagesPrefab;

    /// <summary>
    /// Resolved from the singleton in Awake. Every RPC, the TimeOut flag and the three timeout
    /// thresholds go through it.
    /// </summary>
    private MultiplayerConnectionManager networkManager;
    /// <summary>
    /// Passed to MultiplayerEvent as the number of players its ready table tracks.
    /// </summary>
    protected int maxPlayer = 2;
    /// <summary>
    /// Read from the connection manager in InitPlayer and cast to PlayerType in
    /// NetworkPresetPlayerType, so ids must line up with PlayerType values. Zero is rejected.
    /// </summary>
    protected int playerID;

    // player only master get these event
    protected bool isMaster;

    // player ready events
    protected MultiplayerEvent playerEvents;
    /// <summary>
    /// Latest status string set by NetworkMessages, which also logs it.
    /// </summary>
    protected string messages = string.Empty;

    /// <summary>
    /// Gates the verbose logs; several Debug.Log calls ignore it and always print.
    /// </summary>
    protected bool isDebug = true;
    /// <summary>
    /// Set in PlayerSaveBall when this peer has sent the hitter's swipe. It is cleared by ground,
    /// net and under-net events and by the opponent's save result. OnMultiplayerTimeOutLevel1 shows
    /// the poor-connection image only while it is true.
    /// </summary>
    protected bool isTimeOutLevel1 = false;
    /// <summary>
    /// Added to Time.time by GetNetworkTime, whose result is used only in log lines.
    /// </summary>
    protected float serverTimeOffset;
    /// <summary>
    /// Phase counter. It is zeroed when a game starts, incremented by each
    /// NetworkChangePlayerState, and sent with every swipe so that NetworkSwipeComplete can drop
    /// swipes from an earlier phase.
    /// </summary>
    protected int currentPhrase;
    /// <summary>
    /// Hitter and sender as last reported by the gameplay controller. NetworkChangePlayerState
    /// receives them in this order and swaps them when it applies them.
    /// </summary>
    protected PlayerType currentHitter;
    protected PlayerType currentSender;
    /// <summary>
    /// Stored only on the master, which broadcasts it once the round-over gate passes.
    /// </summary>
    protected PlayerType winner;
    /// <summary>
    /// Last swipe result, cached by OnSwipeComplete so that PlayerSaveBall can resend it later
    /// together with the save decision.
    /// </summary>
    protected Vector3 currentTargetPos;
    protected Vector3 ballLaunchPos;
    protected Ball.MovementType moveType;
    /// <summary>
    /// Save flag that came with the other peer's most recent swipe. It decides between a miss
    /// animation and a forced ball sync.
    /// </summary>
    protected bool opponentCanSaveBall;
    /// <summary>
    /// True from a local touch-ground until the next local hit or new round. A swipe that arrives
    /// while it is true and says the ball can be saved forces a ball sync.
    /// </summary>
    protected bool isTouchGround;

    public Image poorConnection;

    // temp cache
    private float pauseTime;
    private Text messagesText;

    // first data setup
    public void Awake() {
        // init
        networkManager = Galretix.Framework.Util.Singleton<MultiplayerConnectionManager>.Instance;
        // Registers this object with the connection manager. The RPC calls below name their target
        // methods by string, so renaming any [RPC] method breaks those calls silently.
        networkManager.MessagesList.Add(gameObject);

        networkManager.RegisterRPC(gameObject, 1);

        // register player event
        List<MultiplayerEventType> eventList = new List<MultiplayerEventType>();
        eventList.Add(MultiplayerEventType.PLAYERID);
        eventList.Add(MultiplayerEventType.LOADGAME);
        eventList.Add(MultiplayerEventType.TAPSTART);
        eventList.Add(MultiplayerEventType.PLAYERTYPE);
        eventList.Add(MultiplayerEventType.STARTER);
        eventList.Add(MultiplayerEventType.TOUCHGROUND);
        eventList.Add(MultiplayerEventType.PLAYERSTATE);
        eventList.Add(MultiplayerEventType.ROUNDOVER);
        eventList.Add(MultiplayerEventType.HITBALL);
        eventList.Add(MultiplayerEventType.AREACHECKER);
        eventList.Add(MultiplayerEventType.HITNET);
        eventList.Add(MultiplayerEventType.CROSSUNDERNET);
        eventList.Add(MultiplayerEventType.SWIPE);
        eventList.Add(MultiplayerEventType.SUPERSHOT);
        playerEvents = new MultiplayerEvent(maxPlayer, eventList);

        // Each handler subscribed here turns a local gameplay callback into a broadcast sync event
        // or a direct swipe or supershot RPC.
        gameController.OnTapToStart += OnTapToStart;
        gameController.OnQuitGame += OnQuitGame;
        gameController.OnGameEnd += OnGameEnd;
        gameController.OnGameOver += OnGameOver;

        gamePlayController.OnAllObjLoadComplete += OnAllObjLoadComplete;
        gamePlayController.OnNetworkTouchGround += OnTouchGround;
        gamePlayController.OnNetworkChangeState += OnChangePlayerState;
        gamePlayController.OnNetworkSwipeComplete += OnSwipeComplete;
        gamePlayController.OnNetworkRoundOver += OnRoundOver;
        gamePlayController.OnHitBall += OnHitBall;
        gamePlayController.OnNetworkAreaChecker += OnAreaChecker;
        gamePlayController.OnNetworkHitNet += OnHitNet;
        gamePlayController.OnNetworkCrossUnderNet += OnCrossUnderNet;
        gamePlayController.OnNetworkSupershot += OnSupershot;

        // The poor-connection image starts hidden. poorConnection must be assigned or this throws.
        ShowPoorConnection(false);
    }

    public void Start() {
        Debug.Log("InGame PlayerID: " + networkManager.PlayerID);

        // Called directly rather than over the network. It sets this peer's id and master flag,
        // then starts the PLAYERID handshake that the master waits on.
        NetworkInitPlayerID();          // network event
    }

    // init player in game
    protected void InitPlayer(int _playerID) {
        // Id 0 is refused with an error. playerID and isMaster then keep their previous values,
        // and NetworkInitPlayerID still broadcasts PLAYERID with the current playerID.
        if (_playerID == 0) {
            Debug.LogError("Player id with 0 was not supported, please using id more than 0");
            return;
        }

        playerID = _playerID;
        // Master status is read right after the id, so the master-only gates in OnSyncEvent and
        // the Reset methods apply from the first event.
        SetMaster();

        if (isDebug) Debug.Log("Init player as: " + playerID);
    }

    protected void UpdatePhrase() {
        currentPhrase++;
        Debug.Log("New phrase: " + currentPhrase);
    }

    protected void ResetPhrase() {
        currentPhrase = 0;
        Debug.Log("Reset phrase: " + currentPhrase);
    }

    protected float GetNetworkTime() {
        return Time.time + serverTimeOffset;
    }

    /// <summary>
    /// Only the master clears the index-0 TOUCHGROUND flag, which re-arms its gate in OnSyncEvent
    /// for the next landing; non-masters never act on that flag.
    /// </summary>
    protected void ResetTouchGroundState() {
        if (!isMaster) return;
        playerEvents.SetPlayerReady(0, MultiplayerEventType.TOUCHGROUND, false);
        if (isDebug) Debug.Log("TouchGround: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.TOUCHGROUND));
    }

    /// <summary>
    /// Not gated on isMaster, because both peers react to PLAYERSTATE in OnSyncEvent and each must
    /// clear its own gate after a state change.
    /// </summary>
    protected void ResetPlayerState() {
        playerEvents.SetPlayerReady(0, MultiplayerEventType.PLAYERSTATE, false);
        if (isDebug) Debug.Log("Player State: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.PLAYERSTATE));
    }

    protected void ResetRoundOver() {
        if (!isMaster) return;
        playerEvents.SetPlayerReady(0, MultiplayerEventType.ROUNDOVER, false);
        if (isDebug) Debug.Log("Round Over: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.ROUNDOVER));
    }

    /// <summary>
    /// The master calls this for each HITBALL, after OnSyncEvent has marked HITBALL for that
    /// player; it may clear that player's TOUCHGROUND flag. With master id 1 and currentSender 2, a
    /// hit from 1 (1 != 2) and a hit from 2 (2 == 2) both clear it. With currentSender 1, neither
    /// does.
    /// </summary>
    protected void ResetHitBall(int targetPlayerID) {
        if (!isMaster) return;

        if(playerID == targetPlayerID) {    // from other
            if (targetPlayerID != (int)currentSender) {
                playerEvents.SetPlayerReady(targetPlayerID, MultiplayerEventType.TOUCHGROUND, false);
                if (isDebug) Debug.Log("Player " + targetPlayerID + " Hit ball set touch ground: " + playerEvents.GetPlayerReady(targetPlayerID, MultiplayerEventType.TOUCHGROUND));
            }
        } else {    // from self
            if(targetPlayerID == (int)currentSender) {
                playerEvents.SetPlayerReady(targetPlayerID, MultiplayerEventType.TOUCHGROUND, false);
                if (isDebug) Debug.Log("Player " + targetPlayerID + " Hit ball set touch ground: " + playerEvents.GetPlayerReady(targetPlayerID, MultiplayerEventType.TOUCHGROUND));
            }
        }
    }

    /// <summary>
    /// Master-only, like the other gate resets. It re-arms the area-checker gate after the swap has
    /// run.
    /// </summary>
    protected void ResetAreaChecker() {
        if (!isMaster) return;
        playerEvents.SetPlayerReady(0, MultiplayerEventType.AREACHECKER, false);
        if (isDebug) Debug.Log("Area Checker: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.AREACHECKER));
    }

    protected void ResetHitNet() {
        if (!isMaster) return;
        playerEvents.SetPlayerReady(0, MultiplayerEventType.HITNET, false);
        if (isDebug) Debug.Log("Hit net: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.HITNET));
    }

    protected void ResetCrossUnderNet() {
        if (!isMaster) return;
        playerEvents.SetPlayerReady(0, MultiplayerEventType.CROSSUNDERNET, false);
        if (isDebug) Debug.Log("Cross under net: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.CROSSUNDERNET));
    }

    /// <summary>
    /// Called on every peer by NetworkChangePlayerState, alongside ResetPlayerState.
    /// </summary>
    protected void ResetSwipe() {
        playerEvents.SetPlayerReady(0, MultiplayerEventType.SWIPE, false);
        if (isDebug) Debug.Log("Swipe: " + playerEvents.GetPlayerReady(0, MultiplayerEventType.SWIPE));
    }

    protected void ExitGame() {
        Debug.Log("Game exit");
        // Used as the OK callback of the level-3 timeout dialog.
        gameController.BackToMainMenu();
    }

    #region CALL FUNCTION
    protected void OnTapToStart() {
        // Only broadcasts the tap. The game starts later, when the master sees TAPSTART ready and
        // sends NetworkStartGame.
        OnSyncTapStart();
    }

    protected void OnQuitGame() {
        // Quitting only disconnects; no event is sent to the other peer from here.
        networkManager.Disconnect();
    }

    protected void OnAllObjLoadComplete(GameObject _player1, GameObject _player2, GameObject _ball) {
        OnSyncLoadGame();
    }

    protected void OnGameEnd(PlayerType _winner) {
        if (isDebug) Debug.Log("Game end");
        // Clearing TimeOut makes CheckTimeOut ignore later events. NetworkStartGame sets it again.
        networkManager.TimeOut = false;
    }

    protected void OnGameOver(PlayerType _winner) {
        if (isDebug) Debug.Log("Game over");
        networkManager.TimeOut = false;
    }

    /// <summary>
    /// The first swipe in a phase is applied locally by a direct NetworkSwipeComplete call with
    /// canSaveBall false. Once this player's SWIPE flag is set by PlayerSaveBall, further swipes
    /// are only logged.
    /// </summary>
    protected void OnSwipeComplete(Vector3 _currentTargetPos, Vector3 _ballLaunchPos, Ball.MovementType _moveType) {
        currentTargetPos = _currentTargetPos;
        ballLaunchPos = _ballLaunchPos;
        moveType = _moveType;

        if (!playerEvents.GetPlayerReady(playerID, MultiplayerEventType.SWIPE)) {
            NetworkSwipeComplete(currentPhrase, currentTargetPos, ballLaunchPos, (int)_moveType, false);
            NetworkMessages("Swiping");
        } else {
            NetworkMessages("Ignore next swipe input");
        }
    }

    protected void OnSupershot(NetworkData networkData) {
        Vector3 targetPos = networkData.targetPos;
        Vector3 launchPos = networkData.launchPos;
        int ballType = (int)networkData.ballType;
        bool control = networkData.supershotControl;
        int height = networkData.supershotHitHeight;

        // Sent to Others and then applied here directly, so each side runs OnReceiveSupershotData
        // once for this shot.
        OnNetworkSupershot(targetPos, launchPos, ballType, control, height);
        NetworkSupershot(targetPos, launchPos, ballType, control, height);
    }

    protected void OnChangePlayerState(PlayerType _currentHitter, PlayerType _currentSender) {
        currentHitter = _currentHitter;
        currentSender = _currentSender;

        if (isDebug) Debug.Log("Stored as: " + _currentHitter + ", " + _currentSender);

        // Marks PLAYERSTATE for this peer through a direct call, then sends the same event only to
        // Others. Each peer thus records both players' flags, its own locally and the opponent's
        // remotely.
        OnSyncEvent(playerID, (int)MultiplayerEventType.PLAYERSTATE);           // network event
        OnSyncPlayerState();
    }

    protected void OnHitBall() {
        // Clearing this stops a later swipe from triggering the touch-ground force sync in
        // NetworkSwipeComplete.
        isTouchGround = false;
        OnSyncHitBall();
    }

    protected void OnTouchGround() {
        isTouchGround = true;
        // The rally has a result, so the level-1 wait ends. The landing itself is applied only
        // when the master's touch-ground gate passes.
        isTimeOutLevel1 = false;
        OnSyncTouchGround();
    }

    protected void OnHitNet() {
        isTimeOutLevel1 = false;
        OnSyncHitNet();
    }

    protected void OnCrossUnderNet() {
        isTimeOutLevel1 = false;
        OnSyncCrossUnderNet();
    }

    protected void OnRoundOver(PlayerType _winner) {
        // Only the master's winner is stored and later broadcast; the non-master's reported winner
        // is not used.
        if (isMaster) winner = _winner;
        OnSyncRoundOver();
    }

    protected void OnAreaChecker() {
        OnSyncAreaChecker();
    }

    /// <summary>
    /// Both save-ball handlers pass this peer's playerID rather than 1 or 2, so PlayerSaveBall
    /// decides by comparing the local id with the current hitter.
    /// </summary>
    protected void OnPlayer1SaveBall(bool _canSave) {
        Debug.Log("Player 1 can save ball: " + _canSave);
        PlayerSaveBall(playerID, _canSave);
    }

    protected void OnPlayer2SaveBall(bool _canSave) {
        Debug.Log("Player 2 can save ball: " + _canSave);
        PlayerSaveBall(playerID, _canSave);
    }

    /// <summary>
    /// If this peer is the current hitter, it marks its SWIPE flag, sends the cached swipe with the
    /// save decision, arms the level-1 timeout and restarts the timeout clock. Otherwise it leaves
    /// any timeout. When this side cannot save but the opponent's last swipe said it could, the
    /// ball is forced back into step. Example: _canSave false and opponentCanSaveBall true lead to
    /// ForceSyncBall.
    /// </summary>
    protected void PlayerSaveBall(int _player, bool _canSave) {
        Debug.Log("Player Save Ball " + _player + " " + (int)gamePlayController.GetCurrentHitter());
        if (_player == (int)gamePlayController.GetCurrentHitter()) {  // find by current ball state
            playerEvents.SetPlayerReady(playerID, MultiplayerEventType.SWIPE, true);
            OnNetworkSwipeComplete(currentPhrase, currentTargetPos, ballLaunchPos, (int)moveType, _canSave);
            isTimeOutLevel1 = true;
            UpdatePauseTime();
        } else {    // another player
            Debug.Log("Try sync ball:  " + _canSave + " " + opponentCanSaveBall);
            isTimeOutLevel1 = false;
            ResumeFromTimeOut();
            if (!_canSave && opponentCanSaveBall) {   // force sync ball
                ForceSyncBall(_player);
            }
        }
    }

    /// <summary>
    /// Used when the peers disagree about a save. The status message stays local, because
    /// NetworkMessages is called directly.
    /// </summary>
    protected void ForceSyncBall(int _player) {
        gamePlayController.OnBallHit(false);
        gamePlayController.PlayDefaultAnimation((PlayerType)_player);
        NetworkMessages("Force sync ball");
    }

    /// <summary>
    /// Restarts the manager's timeout via ResetTimeOut and stamps pauseTime for the resume log.
    /// </summary>
    private void UpdatePauseTime() {
        networkManager.ResetTimeOut();
        pauseTime = Time.unscaledTime;
    }

    /// <summary>
    /// Undoes each visible timeout effect: it hides the marker, resumes gameplay and closes the
    /// alert box.
    /// </summary>
    private void ResumeFromTimeOut() {
        UpdatePauseTime();
        ShowPoorConnection(false);
        gamePlayController.OnSyncResume();
        AlertMessageController.Instance.DestroyMessageBox(true);
        Debug.Log("Resume after: " + Time.unscaledTime + ", " + pauseTime + ", " + (Time.unscaledTime - pauseTime));
    }

    /// <summary>
    /// Runs for every received sync event. It acts only while TimeOut is on and the event came from
    /// the other player; such an event resumes play. Ground, net and under-net events also end the
    /// level-1 wait.
    /// </summary>
    private void CheckTimeOut(int targetPlayerID, int eventType) {
        if (!networkManager.TimeOut) return;
        if (targetPlayerID == playerID) return;

        ResumeFromTimeOut();
        switch ((MultiplayerEventType)eventType) {
            case MultiplayerEventType.TOUCHGROUND:
            case MultiplayerEventType.HITNET:
            case MultiplayerEventType.CROSSUNDERNET:
                isTimeOutLevel1 = false;
                break;
        }
    }

    #endregion

    #region EVENTS
    [RPC]
    protected void OnSyncEvent(int targetPlayerID, int eventType) {

        if (isDebug) Debug.Log("ReceivedMessage:" + targetPlayerID + ", " + (MultiplayerEventType)eventType);
        // Checked before the master split, so both peers leave a timeout once the opponent is
        // heard from.
        CheckTimeOut(targetPlayerID, eventType);

        if (isMaster) {
            // ready to start game
            playerEvents.SetPlayerReady(targetPlayerID, (MultiplayerEventType)eventType, true);
            switch ((MultiplayerEventType)eventType) {
                case MultiplayerEventType.PLAYERID:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.PLAYERID)) {
                        OnSyncMessages("Syncing...");
                        // Starts the preset sequence, in which the master chooses and broadcasts
                        // the starter and player type.
                        OnNetworkPresetGame();
                    }
                    break;
                case MultiplayerEventType.TAPSTART:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.TAPSTART)) {
                        OnSyncMessages("Tap to start");
                        OnNetworkStartGame();
                    }
                    break;
                case MultiplayerEventType.TOUCHGROUND:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.TOUCHGROUND))
                        OnNetworkTouchGround();
                    break;
                case MultiplayerEventType.PLAYERSTATE:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.PLAYERSTATE))
                        NetworkChangePlayerState((int)currentHitter, (int)currentSender);
                    break;
                case MultiplayerEventType.ROUNDOVER:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.ROUNDOVER))
                        OnNetworkRoundOver((int)winner);
                    break;
                case MultiplayerEventType.HITBALL:
                    ResetHitBall(targetPlayerID);
                    break;
                case MultiplayerEventType.AREACHECKER:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.AREACHECKER))
                        OnNetworkAreaChecker();
                    break;
                case MultiplayerEventType.HITNET:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.HITNET))
                        OnNetworkHitNet();
                    break;
                case MultiplayerEventType.CROSSUNDERNET:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.CROSSUNDERNET))
                        OnNetworkCrossUnderNet();
                    break;
                default:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.PRESET))
                        OnSyncMessages("Ready");
                    break;
            }
        } else {
            playerEvents.SetPlayerReady(targetPlayerID, (MultiplayerEventType)eventType, true);
            // A non-master applies only the player-state change; all other gated follow-ups come
            // from the master.
            switch ((MultiplayerEventType)eventType) {
                case MultiplayerEventType.PLAYERSTATE:
                    if (playerEvents.GetPlayerReady(0, MultiplayerEventType.PLAYERSTATE))
                        NetworkChangePlayerState((int)currentHitter, (int)currentSender);
                    break;
            }
        }
    }

    #endregion

    #region EVENTS RECEIVED
    [RPC]
    protected void NetworkMessages(string _messages) {
        messages = _messages;
        Debug.Log(messages);
    }

    [RPC]
    protected void NetworkInitPlayerID() {
        // Start calls this directly. It reports PLAYERID with this peer's id, which feeds the
        // master's preset gate.
        InitPlayer(GetPlayerID());
        OnSyncPlayerID();               // network event
    }

    [RPC]
    protected void NetworkPresetGameData() {
        // occur every round
        gameController.InitGameData(1);

        OnSyncGameData();               // network event
    }

    [RPC]
    protected void NetworkPresetStadiumID(int _stadiumID) {
        gameController.StadiumId = _stadiumID;
        // Reports STADIUM after storing the id; the master's default branch handles that event.
        OnSyncStadium();                // network event
    }

    [RPC]
    protected void NetworkPresetStarter(int _starter) {
        gameController.SetRandomStarter((PlayerType)_starter);

        OnSyncStarter();                // network event
    }

    [RPC]
    protected void NetworkPresetPlayerModel(int _player1, int _player2) {
        // _player1 and _player2 are not read; both player slots get the result of DataManager's
        // GetPlayerStringData.
        DataManager.Instance.SetBothPlayerData(DataManager.Instance.GetPlayerStringData(), DataManager.Instance.GetPlayerStringData());

        OnSyncPlayerModel();            // network event
    }

    [RPC]
    protected void NetworkPresetPlayerType() {
        // Each peer derives its PlayerType from its own playerID and sets up its camera for that
        // side.
        gamePlayController.SetThisPlayerType((PlayerType)playerID);
        gamePlayController.InitCamera();

        OnSyncPlayerType();             // network event
    }

    [RPC]
    protected void NetworkLoadGame() {
        gameController.LoadGame();
    }

    [RPC]
    protected void NetworkStartGame() {
        // Phase reset and save-ball handler registration happen only when the game is not already
        // running.
        if (!gameController.GetIsGameRunning()) {
            ResetPhrase();
            gamePlayController.AddPlayer1BallSavedEvent(OnPlayer1SaveBall);
            gamePlayController.AddPlayer2BallSavedEvent(OnPlayer2SaveBall);
        }

        // Enables timeout handling, which CheckTimeOut uses until the game ends or is over.
        networkManager.TimeOut = true;

        // Clearing the index-0 TAPSTART flag means the next start needs fresh tap-to-start events.
        playerEvents.SetPlayerReady(0, MultiplayerEventType.TAPSTART, false);
        gameController.StartGame();
        Debug.Log("Start Game!!");
    }

    [RPC]
    protected void NetworkSwipeComplete(int _phraseID, Vector3 _currentTargetPos, Vector3 _ballLaunchPos, int _moveType, bool _canSaveBall) {
        // Drops swipes stamped with an earlier phase. With currentPhrase 5, a swipe with _phraseID
        // 4 is ignored and one with 5 or 6 is applied.
        if (_phraseID < currentPhrase) {
            if (isDebug) Debug.Log("Ignore " + gamePlayController.GetCurrentHitter() + " swiping: " + currentPhrase + ", " + _phraseID + ": " + _currentTargetPos + ", " + _ballLaunchPos + ", " + _moveType + ", " + _canSaveBall);
            NetworkMessages("Ignore input");
            return;
        }

        if (isDebug) Debug.Log(gamePlayController.GetCurrentHitter() + " swiping: " + _currentTargetPos + ", " + _ballLaunchPos + ", " + _moveType + ", " + _canSaveBall);

        opponentCanSaveBall = _canSaveBall;
        // A supershot is always applied. A normal swipe received by the peer that is not the
        // current hitter becomes a miss animation when the opponent reports that it cannot save.
        if (_moveType == (int)Ball.MovementType.SUPERSHOT) {
            gamePlayController.OnReceiveData(_currentTargetPos, _ballLaunchPos, (Ball.MovementType)_moveType);
        } else {
            if (playerID != (int)gamePlayController.GetCurrentHitter() && !opponentCanSaveBall) {
                NetworkMessages("Force stop animation");
                gamePlayController.PlayMissAnimation(gamePlayController.GetCurrentHitter());
            } else {
                gamePlayController.OnReceiveData(_currentTargetPos, _ballLaunchPos, (Ball.MovementType)_moveType);
            }
        }

        // If the ball already landed on this side but the opponent says the ball was saved, this
        // side is forced back into step.
        if(isTouchGround && opponentCanSaveBall) {
            NetworkMessages("Force sync ball from touch ground");
            ForceSyncBall((int)gamePlayController.GetCurrentHitter());
        }
    }

    [RPC]
    protected void NetworkSupershot(Vector3 _currentTargetPos, Vector3 _ballLaunchPos, int _moveType, bool _control, int _height) {
        // Runs on both peers, once through the RPC and once through the direct call in
        // OnSupershot.
        gamePlayController.OnReceiveSupershotData(_currentTargetPos, _ballLaunchPos, (Ball.MovementType)_moveType, _control, _height);
        NetworkMessages("Supershot!!");
    }

    [RPC]
    protected void NetworkChangePlayerState(int _currentHitter, int _currentSender) {
        // The stored sender becomes the new hitter and the stored hitter the new sender. Example:
        // a call with hitter 1 and sender 2 leaves hitter 2 and sender 1. The phase then advances,
        // so swipes from the finished exchange are ignored.
        gamePlayController.SetCurrentHitter((PlayerType)_currentSender);
        gamePlayController.SetCurrentSender((PlayerType)_currentHitter);
        gamePlayController.CheckPlayerTurn();
        UpdatePhrase();

        ResetPlayerState();
        ResetSwipe();

        NetworkMessages("Change State");

        if (isDebug) Debug.Log(GetNetworkTime() + " Current State: " + "Sender " + (PlayerType)_currentHitter + ", Hitter " + (PlayerType)_currentSender);
    }

    [RPC]
    protected void NetworkTouchGround() {
        if (isDebug) Debug.Log(GetNetworkTime() + " Multiplayer TouchGround");
        // Applied on every peer; only the master then re-arms the touch-ground gate.
        gamePlayController.OnTouchGround();
        ResetTouchGroundState();
    }

    [RPC]
    protected void NetworkRoundOver(int _winner) {
        if (isDebug) Debug.Log(GetNetworkTime() + " Round Over: player " + _winner + " win");
        // Every round gate is cleared together (most only on the master), along with
        // isTouchGround, so the next round begins with no pending flags.
        gamePlayController.RoundOver((PlayerType)_winner);

        ResetRoundOver();
        ResetTouchGroundState();
        ResetPlayerState();
        ResetAreaChecker();
        ResetHitNet();
        ResetCrossUnderNet();

        isTouchGround = false;

        NetworkMessages("New Round");
    }

    [RPC]
    protected void NetworkHitBall() {
    }

    [RPC]
    protected void NetworkAreaChecker() {
        if (isDebug) Debug.Log(GetNetworkTime() + " Multiplayer Area Checker");
        // Every peer swaps its area checker; the master then re-arms the gate.
        gamePlayController.SwapAreaChecker();

        ResetAreaChecker();
    }

    [RPC]
    protected void NetworkHitNet() {
        if (isDebug) Debug.Log(GetNetworkTime() + " Multiplayer HitNet");
        // The net hit is applied on every peer; the master then re-arms the gate.
        gamePlayController.OnHitNet();

        ResetHitNet();
    }

    [RPC]
    protected void NetworkCrossUnderNet() {
        if (isDebug) Debug.Log(GetNetworkTime() + " Multiplayer CrossUnderNet");
        // The under-net crossing is applied on every peer; the master then re-arms the gate.
        gamePlayController.OnBallCrossUnderNet();

        ResetCrossUnderNet();
    }

    private void OnMultiplayerServerDisconnected() {
        // Only records a status message; no dialog or scene change happens here.
        Debug.Log("Disconnected From Server");
        NetworkMessages("Host Disconnected");
    }

    private void OnMultiplayerPlayerDisconnected() {
        Debug.Log("On Player Disconnected");
        NetworkMessages("Player Disconnected");
    }

    private void OnMultiplayerTimeOutLevel1() {
        // Shows the marker only while this peer is waiting for the opponent's reply to its swipe.
        if (!isTimeOutLevel1) return;   // nothing to do this time out level

        Debug.Log("Timeout level 1 " + Time.unscaledTime);

        ShowPoorConnection(true);
    }

    private void OnMultiplayerTimeOutLevel2() {
        Debug.Log("Timeout level 2");
        NetworkMessages("Waiting player");

        // Opens a dialog with the waiting text and button 1 hidden. ResumeFromTimeOut closes it
        // when the opponent is heard from again.
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, LanguageManager.Instance.GetText("mes_multiplayer_9"), string.Empty, string.Empty, null, null, true);
        AlertMessageController.Instance.SetButton1Active(false);
    }

    private void OnMultiplayerTimeOutLevel3() {
        Debug.Log("Timeout level 3");
        NetworkMessages("Player Disconected");
        // Turns the open dialog into a disconnect notice whose OK button runs ExitGame.
        AlertMessageController.Instance.ModifyMessageBox(LanguageManager.Instance.GetText("mes_multiplayer_6"), LanguageManager.Instance.GetText("ok"), string.Empty, true, false, true, ExitGame, null);
    }

    private void ShowPoorConnection(bool active) {
        poorConnection.gameObject.SetActive(active);
    }

    public void OnValueChange1(string value) {
        // Convert.ToSingle parses with the current culture and throws FormatException on
        // non-numeric text; a null string gives 0. The same holds for the two handlers below.
        networkManager.TimeOutLevel1 = Convert.ToSingle(value);
        Debug.Log("slider " + value + ", " + networkManager.TimeOutLevel1);
    }

    public void OnValueChange2(string value) {
        networkManager.TimeOutLevel2 = Convert.ToSingle(value);
        Debug.Log("slider " + value + ", " + networkManager.TimeOutLevel2);
    }

    public void OnValueChange3(string value) {
        networkManager.TimeOutLevel3 = Convert.ToSingle(value);
        Debug.Log("slider " + value + ", " + networkManager.TimeOutLevel3);
    }

    #endregion  // EVENTS RECEIVED


    #region NETWORK CALL FUNCTION
    protected void OnSyncMessages(string _messages) {
        // Broadcasts status text; NetworkMessages runs on each peer that receives it.
        networkManager.RPC(gameObject, "NetworkMessages", MultiplayerRPC.All, _messages);
    }

    protected void OnSyncPlayerID() {
        if (isDebug) Debug.Log("Call OnSyncPlayerID");
        // Each OnSync* method sends OnSyncEvent with this peer's playerID as the target id, so
        // receivers know which player reported the event.
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.PLAYERID);
    }

    protected void OnSyncLoadGame() {
        if (isDebug) Debug.Log("Call OnSyncLoadGame");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.LOADGAME);
    }

    protected void OnSyncTapStart() {
        if (isDebug) Debug.Log("Call OnSyncTapStart");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.TAPSTART);
    }

    protected void OnSyncGameData() {
        if (isDebug) Debug.Log("Call OnSyncGameData");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.PRESET);
    }

    protected void OnSyncStadium() {
        if (isDebug) Debug.Log("Call OnSyncStadium");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.STADIUM);
    }

    protected void OnSyncPlayerModel() {
        if (isDebug) Debug.Log("Call OnSyncPlayerModel");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.PLAYERMODEL);
    }

    protected void OnSyncPlayerType() {
        if (isDebug) Debug.Log("Call OnSyncPlayerType");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.PLAYERTYPE);
    }

    protected void OnSyncStarter() {
        if (isDebug) Debug.Log("Call OnSyncStarter");
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.STARTER);
    }

    protected void OnSyncTouchGround() {
        if (isDebug) Debug.Log("Call OnSyncTouchGround: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.TOUCHGROUND);
    }

    protected void OnSyncPlayerState() {
        if (isDebug) Debug.Log("Call OnSyncPlayerState: " + playerID);
        // Others only: the local PLAYERSTATE flag is set by the direct OnSyncEvent call in
        // OnChangePlayerState.
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.Others, playerID, (int)MultiplayerEventType.PLAYERSTATE);
    }

    protected void OnSyncRoundOver() {
        if (isDebug) Debug.Log("Call OnSyncRoundOver: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.ROUNDOVER);
    }

    protected void OnSyncHitBall() {
        if (isDebug) Debug.Log("Call OnSyncHitBall: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.HITBALL);
    }

    protected void OnSyncAreaChecker() {
        if (isDebug) Debug.Log("Call OnSyncAreaChecker: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.AREACHECKER);
    }

    protected void OnSyncHitNet() {
        if (isDebug) Debug.Log("Call OnSyncHitNet: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.HITNET);
    }

    protected void OnSyncCrossUnderNet() {
        if (isDebug) Debug.Log("Call OnSyncCrossUnderNet: " + playerID);
        networkManager.RPC(this.gameObject, "OnSyncEvent", MultiplayerRPC.All, playerID, (int)MultiplayerEventType.CROSSUNDERNET);
    }
    #endregion  // NETWORK CALL FUNCTION


    #region EVENTS CALL
    protected void OnNetworkPresetGame() {
        if (isDebug) Debug.Log("Connected as player: " + playerID);

        // Non-master peers do nothing here. The master picks and broadcasts the starter before
        // telling every peer to set its player type.
        if (isMaster) {
            networkManager.RPC(this.gameObject, "NetworkPresetStarter", MultiplayerRPC.All, (int)gameController.GetRandomStarter());
            networkManager.RPC(this.gameObject, "NetworkPresetPlayerType", MultiplayerRPC.All);
        }
    }

    protected void OnNetworkLoadGame() {
        if (isDebug) Debug.Log("Call OnNetworkLoadGame");
        networkManager.RPC(this.gameObject, "NetworkLoadGame", MultiplayerRPC.All);
    }

    protected void OnNetworkStartGame() {
        if (isDebug) Debug.Log("Call OnNetworkStartGame");
        networkManager.RPC(this.gameObject, "NetworkStartGame", MultiplayerRPC.All);
        // The start message is broadcast after the start RPC is sent.
        OnSyncMessages("Start");
    }

    protected void OnNetworkSwipeComplete(int _phraseID, Vector3 _currentTargetPos, Vector3 _ballLaunchPos, int _moveType, bool _canSaveBall) {
        // Others only: the sending side has already applied its own swipe directly in
        // OnSwipeComplete.
        networkManager.RPC(this.gameObject, "NetworkSwipeComplete", MultiplayerRPC.Others, _phraseID, _currentTargetPos, _ballLaunchPos, _moveType, _canSaveBall);
    }

    protected void OnNetworkSupershot(Vector3 _currentTargetPos, Vector3 _ballLaunchPos, int _moveType, bool _control, int _height) {
        if (isDebug) Debug.Log("Call OnNetworkSupershot");
        networkManager.RPC(this.gameObject, "NetworkSupershot", MultiplayerRPC.Others, _currentTargetPos, _ballLaunchPos, _moveType, _control, _height);
    }

    protected void OnNetworkChangePlayerState(int _currentHitter, int _currentSender) {
        if (isDebug) Debug.Log("Call OnNetworkChangePlayerState: " + _currentHitter + "," + _currentSender);
        networkManager.RPC(this.gameObject, "NetworkChangePlayerState", MultiplayerRPC.All, _currentHitter, _currentSender);
    }

    protected void OnNetworkTouchGround() {
        networkManager.RPC(this.gameObject, "NetworkTouchGround", MultiplayerRPC.All);
    }

    protected void OnNetworkRoundOver(int _winner) {
        networkManager.RPC(this.gameObject, "NetworkRoundOver", MultiplayerRPC.All, _winner);
    }

    protected void OnNetworkHitBall() {
        networkManager.RPC(this.gameObject, "NetworkHitBall", MultiplayerRPC.All);
    }

    protected void OnNetworkAreaChecker() {
        networkManager.RPC(this.gameObject, "NetworkAreaChecker", MultiplayerRPC.All);
    }

    protected void OnNetworkHitNet() {
        networkManager.RPC(this.gameObject, "NetworkHitNet", MultiplayerRPC.All);
    }

    protected void OnNetworkCrossUnderNet() {
        networkManager.RPC(this.gameObject, "NetworkCrossUnderNet", MultiplayerRPC.All);
    }
    #endregion  // EVENTS CALL


    #region MULTIPLAYER
    protected int GetPlayerID() {
        return networkManager.PlayerID;
    }

    protected void SetMaster() {
        // Read once, right after the id in InitPlayer. Later changes to the manager's Master value
        // are not picked up.
        isMaster = networkManager.Master;
        Debug.Log("Master: " + isMaster);
    }
    #endregion  // MULTIPLAYER
}
