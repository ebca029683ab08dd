/*
 * Drives the game's multiplayer lobby, waiting room and match end to end against a second player
 * simulated in the same process. A Peer owns its own root object and NetworkScope. Peer.Do makes
 * that scope current for the duration of a call, so Network and PhotonNetwork calls inside it act
 * as the other player, and Peer.Send routes an RPC through whichever view (PhotonView online,
 * NetworkView on LAN) the target object carries. PeerRoom answers the waiting-room handshake, and
 * PeerMatch sits on a second object in the peer's scope during the match; both record what they
 * receive in Calls. The tests click through the UI with Driver, step frames with Engine, and poll
 * with Until (real time) or Play (a frame budget), so network traffic has time to arrive between
 * frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Galretix.Framework.Network;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    /// <summary>The other player's waiting room in a multiplayer test: the RPC target of its own network
    /// side, answering the game's waiting room as the game's does.</summary>
    public class PeerRoom : MonoBehaviour
    {
        /// <summary>
        /// Each RPC this room receives, in arrival order, as the method name or "name args"; tests
        /// poll it with Contains.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Sent unchanged as the other player's model; the waiting-room assertions on the other
        /// player's name, record, stats and look depend on it, so changing it changes what they
        /// must expect.
        /// </summary>
        public string Data = "0,Player,Rival,Rival,JAPAN,0,0|40,35,50,0,0,0|2,3,2,4,1|200,300,400,100|3,1";
        /// <summary>
        /// The player number this side sends with its model and sync events: 1 when the peer hosts,
        /// 2 when it joins the game's room.
        /// </summary>
        public int Id;
        /// <summary>
        /// Set by the Photon callbacks below; ConnectOnline and HostOnline block on them.
        /// </summary>
        public bool InLobby, InRoom;

        /// <summary>
        /// Answers the sync request by sending this side's model to Others only, so the peer never
        /// handles its own NetworkPresetPlayerModel.
        /// </summary>
        [RPC] private void ReadySyncPlayerModel()
        {
            Calls.Add("ReadySyncPlayerModel");
            Peer.Send(gameObject, "NetworkPresetPlayerModel", RPCMode.Others, PhotonTargets.Others, Id, Data);
        }

        /// <summary>
        /// Broadcasting PLAYERMODEL to All means the peer also records its own event under its Id,
        /// while the game's event arrives under the game's id; the joining test waits for the
        /// latter ("OnSyncEvent 2 PLAYERMODEL").
        /// </summary>
        [RPC] private void NetworkPresetPlayerModel(int id, string data)
        {
            Calls.Add("NetworkPresetPlayerModel " + id);
            Peer.Send(gameObject, "OnSyncEvent", RPCMode.All, PhotonTargets.All, Id, (int)MultiplayerEventType.PLAYERMODEL);
        }

        /// <summary>
        /// The type is cast back to the enum so records read by name, e.g. "OnSyncEvent 2
        /// LOADGAME".
        /// </summary>
        [RPC] private void OnSyncEvent(int id, int type) { Calls.Add("OnSyncEvent " + id + " " + (MultiplayerEventType)type); }

        /// <summary>
        /// Only recorded; when the game hosts, this record shows that its start reached the other
        /// player.
        /// </summary>
        [RPC] private void NetworkStartGame() { Calls.Add("NetworkStartGame"); }

        // As the host's waiting room does once the room is full.
        private void OnPlayerConnected() { Peer.Send(gameObject, "ReadySyncPlayerModel", RPCMode.All, PhotonTargets.All); }

        /// <summary>
        /// Photon's join callback reuses the LAN handler so both transports start the same model
        /// sync.
        /// </summary>
        private void OnPhotonPlayerConnected() { OnPlayerConnected(); }

        /// <summary>
        /// Lets ConnectOnline stop waiting once the master server has answered.
        /// </summary>
        private void OnConnectedToMaster() { InLobby = true; }

        private void OnJoinedRoom() { InRoom = true; }
    }

    /// <summary>The other player's side of the match in a multiplayer test: the RPC target named and numbered
    /// as the game's MultiplayerInGameController. It reports each event the game reports, as the other game
    /// does when its own shuttle gets there (unless Silent), records what the game sends, and hits.</summary>
    public class PeerMatch : MonoBehaviour
    {
        /// <summary>
        /// Every event and stroke-related RPC received, recorded as in PeerRoom; the match tests
        /// read it to know what the game sent.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Id is this side's player number, 2 because the game hosts every match. Phrase counts the
        /// PLAYERSTATE events received from the game and goes out with each stroke.
        /// </summary>
        public int Id = 2, Phrase;
        /// <summary>
        /// When set, events are still recorded but no longer echoed, so the game hears nothing back
        /// and its silence timers start.
        /// </summary>
        public bool Silent;
        /// <summary>
        /// The peer that owns this object's scope; the silence test uses it to close the room and
        /// disconnect.
        /// </summary>
        public Peer Player;
        /// <summary>
        /// The target of the last stroke or supershot the game sent; the supershot test checks that
        /// it landed on this side (z &gt; 0).
        /// </summary>
        public Vector3 Target;

        /// <summary>
        /// Example: the game sends OnSyncEvent(1, HITBALL). It is recorded, and since 1 != Id and
        /// the side is not silent, OnSyncEvent(2, HITBALL) goes back. Events already carrying this
        /// side's own Id are only recorded, so nothing that came from this side is ever echoed.
        /// </summary>
        [RPC] private void OnSyncEvent(int id, int type)
        {
            Calls.Add("OnSyncEvent " + id + " " + (MultiplayerEventType)type);
            if (id == Id || Silent) return;
            // A PLAYERSTATE event advances Phrase before the echo, so after two of them the next
            // Hit sends phrase 2.
            if (type == (int)MultiplayerEventType.PLAYERSTATE) Phrase++;
            Send("OnSyncEvent", Id, type);
        }

        /// <summary>
        /// These handlers accept the match RPCs the tests do not check and discard their arguments.
        /// </summary>
        [RPC] private void NetworkMessages(string text) { }
        [RPC] private void NetworkPresetStarter(int starter) { }
        [RPC] private void NetworkPresetPlayerType() { }
        [RPC] private void NetworkStartGame() { Calls.Add("NetworkStartGame"); }
        /// <summary>
        /// Keeps the target so the stroke's landing side can be asserted after it arrives.
        /// </summary>
        [RPC] private void NetworkSwipeComplete(int phrase, Vector3 target, Vector3 launch, int type, bool canSave) { Calls.Add("NetworkSwipeComplete"); Target = target; }
        [RPC] private void NetworkSupershot(Vector3 target, Vector3 launch, int type, bool attack, int height) { Calls.Add("NetworkSupershot"); Target = target; }
        [RPC] private void NetworkChangePlayerState(int hitter, int sender) { }
        [RPC] private void NetworkTouchGround() { }
        [RPC] private void NetworkRoundOver(int winner) { Calls.Add("NetworkRoundOver " + winner); }
        [RPC] private void NetworkAreaChecker() { }
        [RPC] private void NetworkHitNet() { }
        [RPC] private void NetworkCrossUnderNet() { }

        /// <summary>
        /// Goes to Others only, through the view on this object, so it reaches the game and not
        /// this side.
        /// </summary>
        public void Send(string method, params object[] args)
        {
            Peer.Send(gameObject, method, RPCMode.Others, PhotonTargets.Others, args);
        }

        // The other player's stroke (or serve) from where the shuttle comes down on its side, to the target.
        public void Hit(Vector3 target, Vector3 from)
        {
            // The launch point keeps from's x and z but is raised to 1.1. The stroke is always a
            // Clear with canSave true, numbered with the current Phrase.
            Send("NetworkSwipeComplete", Phrase, target, new Vector3(from.x, 1.1f, from.z), (int)Ball.MovementType.Clear, true);
        }
    }

    /// <summary>The other player, in this process: a LAN lobby and its own network side (NetworkScope),
    /// hosting or joining rooms the way the game's MultiplayerConnectionLan / Online do.</summary>
    public class Peer
    {
        /// <summary>
        /// The other player's network side; every call made inside Do runs against it instead of
        /// the game's.
        /// </summary>
        public readonly NetworkScope Scope;
        /// <summary>
        /// Holds the lobby, the waiting room and the view. It carries the game's waiting-room name
        /// and survives scene loads.
        /// </summary>
        public readonly GameObject Root;
        /// <summary>
        /// The peer's own LAN room list, used to host, list, join and cancel rooms.
        /// </summary>
        public readonly LanLobby Lan;
        public readonly PeerRoom Room;

        /// <summary>
        /// Online, the root's PhotonView takes the view id RPCEvent.PRESETSTARTGAME; on LAN a
        /// NetworkView is added instead. DontDestroyOnLoad keeps the peer alive through the game's
        /// scene changes for the whole test.
        /// </summary>
        public Peer(bool online, int id)
        {
            Root = new GameObject("WaitingRoomController");
            UnityEngine.Object.DontDestroyOnLoad(Root);
            Scope = new NetworkScope(Root);
            Lan = Root.AddComponent<LanLobby>();
            // The same setting string as the game, built from the same version in Version.
            Lan.GameSetting = Version;
            Room = Root.AddComponent<PeerRoom>();
            Room.Id = id;
            if (online) Root.AddComponent<PhotonView>().viewID = RPCEvent.PRESETSTARTGAME;
            else Root.AddComponent<NetworkView>();
        }

        /// <summary>
        /// Built from the game's own version, so the peer's lobby and Photon client report the same
        /// string as the game's.
        /// </summary>
        public static string Version
        {
            get { return "JumpSmash2015-" + DataManager.Instance.GameVersion; }
        }

        /// <summary>
        /// The four room properties the game's list reads. The host is always "Rival"; with the
        /// defaults, the LAN lobby test expects "21 Points".
        /// </summary>
        public static Hashtable Properties(string password, int score = 21, int stadium = 1)
        {
            return new Hashtable { { "password", password }, { "host", "Rival" }, { "score", score }, { "stadium", stadium } };
        }

        /// <summary>
        /// Swaps in this peer's scope and restores the previous one in finally, even if the action
        /// throws, so nested calls unwind correctly and later calls act as the game again.
        /// </summary>
        public void Do(Action action)
        {
            NetworkScope saved = NetworkScope.Current;
            NetworkScope.Current = Scope;
            try { action(); } finally { NetworkScope.Current = saved; }
        }

        /// <summary>
        /// The room is announced in the LAN lobby first, then a server for two connections starts
        /// on port 25002 inside the peer's scope.
        /// </summary>
        public void HostLan(string name, string password)
        {
            Lan.CreateRoom(name, 2, Properties(password));
            Do(() => Network.InitializeServer(2, 25002, false));
        }

        /// <summary>
        /// The join is marked in the LAN lobby, then the peer connects to the listed address on the
        /// port HostLan uses.
        /// </summary>
        public void JoinLan(LobbyInfo room)
        {
            Lan.JoinRoom(room.RoomId);
            Do(() => Network.Connect(room.IPAddress, 25002));
        }

        /// <summary>
        /// Connects on port 5055 with the game's app id and version, then blocks until
        /// OnConnectedToMaster sets InLobby; after 20 s, Until fails the test.
        /// </summary>
        public void ConnectOnline(string region)
        {
            Do(() => PhotonNetwork.ConnectToMaster(region, 5055, DataManager.Instance.PhotonAppId, Version));
            MultiplayerTests.Until(() => Room.InLobby);
        }

        /// <summary>
        /// Blocks until OnJoinedRoom sets InRoom, so the room exists before the game refreshes its
        /// list.
        /// </summary>
        public void HostOnline(string name, string password)
        {
            Hashtable p = Properties(password);
            ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
            // Copies each property into Photon's own Hashtable type. The same keys are also passed
            // as the properties listed in the lobby, which is where the game's room list reads
            // them.
            foreach (DictionaryEntry e in p) properties[e.Key] = e.Value;
            Do(() => PhotonNetwork.CreateRoom(name, true, true, 2, properties, p.Keys.Cast<string>().ToArray()));
            MultiplayerTests.Until(() => Room.InRoom);
        }

        /// <summary>
        /// The target must carry one of the two views. A PhotonView takes precedence; otherwise the
        /// LAN mode is used with the NetworkView.
        /// </summary>
        public static void Send(GameObject target, string method, RPCMode lan, PhotonTargets online, params object[] args)
        {
            PhotonView view = target.GetComponent<PhotonView>();
            if (view != null) view.RPC(method, online, args);
            else target.GetComponent<NetworkView>().RPC(method, lan, args);
        }
    }

    public class MultiplayerTests : GameTest
    {
        /// <summary>
        /// Path prefix of the lobby's bottom-bar buttons.
        /// </summary>
        private const string Lobby = "Lobby/MiddleBarFinding/BtmBar/";
        /// <summary>
        /// Path prefix of the waiting room's objects.
        /// </summary>
        private const string Waiting = "MultiplayerWaiting/";

        // Each test starts with no Photon rooms: the next client starts the relay again.
        public MultiplayerTests()
        {
            PhotonRelay.Stop();
        }

        /// <summary>Runs frames and lets real time pass too (the network runs in real time) until the condition holds.</summary>
        public static void Until(Func<bool> condition, float seconds = 20f)
        {
            // Each pass checks the condition, steps one frame and sleeps 5 ms. The loop ends on
            // success or at the deadline, and the final check fails the test on timeout.
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Engine.Step();
                Thread.Sleep(5);
            }
            Assert.True(condition());
        }

        // As the menu's Multiplayer LAN / Online leaves it: singles, the mode saved, scene 7 loaded.
        private void OpenLobby(GameMode mode)
        {
            DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
            DataManager.Instance.OnSaveSelectedGameMode(mode);
            Engine.LoadScene("MultiplayerLobbyScene");
            // Gives the lobby scene time to settle before the first click.
            Driver.Wait(1.5f);
        }

        private static MultiplayerMyRoom[] Rows()
        {
            // Every room row currently shown in the lobby list.
            return UnityEngine.Object.FindObjectsOfType<MultiplayerMyRoom>();
        }

        // Refresh until the list shows the given number of rooms.
        private static void RefreshUntil(int rooms)
        {
            // Refresh is clicked on every pass, so a list that only updates on refresh is re-read
            // until the count matches; it fails after Until's 20 s.
            Until(() =>
            {
                Driver.Click("Lobby/TopBar/RefreshBtn");
                return Rows().Length == rooms;
            });
        }

        private static string Cell(MultiplayerMyRoom row, string column)
        {
            // The text of the row's child with the given column name.
            return row.transform.Find(column).GetComponent<Text>().text;
        }

        private static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            // Null when the object is absent, so callers can poll for a message that has not
            // appeared yet without throwing.
            return go == null ? null : go.GetComponent<Text>().text;
        }

        private void CreateRoom(string name, string password)
        {
            Driver.Click(Lobby + "Create Game");
            Driver.Wait(1.5f);
            Driver.Type("Lobby/MiddleBarCreating/RoomNameInput", name);
            Driver.Type("Lobby/MiddleBarCreating/PasswordInput", password);
            // The drags move the score and stadium pickers off their defaults. The LAN create test
            // then expects "11 Points" and a stadium id other than 1.
            Driver.Drag("Lobby/MiddleBarCreating/SelectStadium/TouchAreaScore", 200f, 0f);
            Driver.Drag("Lobby/MiddleBarCreating/SelectStadium/TouchAreaStadium", -200f, 0f);
            Driver.Click("Lobby/TitleBanner/BtnNext");
            RunUntilLoaded("MultiplayerWaitingScene");
            Driver.Wait(1f);
        }

        [Fact]
        public void LanLobbyListsTheRoomsOfTheNetworkOnRefresh()
        {
            OpenLobby(GameMode.LAN);
            // The LAN lobby labels itself "Local" and has no server picker.
            Assert.Equal("Local", Text("Lobby/TopBar/TxtLobby"));
            Assert.Null(GameObject.Find("Lobby/TopBar/Server"));
            Peer peer = new Peer(false, 1);
            peer.HostLan("Court One", "secret");
            RefreshUntil(1);
            MultiplayerMyRoom row = Rows()[0];
            // The row shows the room number, name, match type from the score property, and the
            // host property.
            Assert.Equal(new[] { "1", "Court One", "21 Points", "Rival" }, new[] { "Room", "Name", "MatchType", "Host" }.Select(c => Cell(row, c)));
            // The lock appears because the room has a password.
            Assert.True(row.transform.Find("Lock").gameObject.activeSelf);
            // After cancelling, the row disappears on a later refresh.
            peer.Lan.CancelRoom();
            RefreshUntil(0);
        }

        [Fact]
        public void OnlineLobbyShowsTheRoomsOfThePickedRegion()
        {
            // The peer hosts in the Europe region without a password, while the game's lobby
            // starts on Asia, so no room shows until the region is switched.
            OpenLobby(GameMode.ONLINE);
            Peer peer = new Peer(true, 1);
            peer.ConnectOnline("app-eu.exitgamescloud.com");
            peer.HostOnline("Euro Court", string.Empty);
            Assert.Equal("Asia", Text("Lobby/TopBar/Server/TxtServer"));
            RefreshUntil(0);
            Driver.Click("Lobby/TopBar/Server");
            Driver.Click("Lobby/TopBar/Server/DropDownBox/EU");
            Assert.Equal("Europe", Text("Lobby/TopBar/Server/TxtServer"));
            RefreshUntil(1);
            Assert.Equal("Euro Court", Cell(Rows()[0], "Name"));
            // No password, so no lock.
            Assert.False(Rows()[0].transform.Find("Lock").gameObject.activeSelf);
            // Switching back to Asia empties the list again.
            Driver.Click("Lobby/TopBar/Server/DropDownBox/Asia");
            RefreshUntil(0);
        }

        [Fact]
        public void CreatingALanRoomOpensTheWaitingRoomAndOthersSeeIt()
        {
            OpenLobby(GameMode.LAN);
            CreateRoom("Court One", "secret");
            Assert.Equal("11 Points", Text(Waiting + "SelectStadium/TxtScore"));
            Peer peer = new Peer(false, 2);
            // The peer only lists rooms; it does not join.
            peer.Lan.StartConnection();
            Until(() => peer.Lan.GetRoomList().Length == 1);
            LobbyInfo room = peer.Lan.GetRoomList()[0];
            Assert.Equal("Court One", room.RoomName);
            // The game's room carries its password, the game's player name as host, the 11 points
            // picked, and the stadium picked.
            Assert.Equal(new object[] { "secret", DataManager.Instance.GetThisCharacterData().FullName, 11, DataManager.Instance.StadiumID },
                new[] { "password", "host", "score", "stadium" }.Select(k => room.CustomProperties[k]));
            // Shows that the stadium drag moved the stadium off 1.
            Assert.NotEqual(1, DataManager.Instance.StadiumID);
        }

        // The game hosts a room; the other player joins it.
        private Peer PeerJoinsGameRoom(bool online)
        {
            // The peer joins as player 2. Online it uses the Asia region, the game's default, and
            // joins by name. On LAN it waits for the room to be listed and joins it.
            OpenLobby(online ? GameMode.ONLINE : GameMode.LAN);
            CreateRoom("Court One", string.Empty);
            Peer peer = new Peer(online, 2);
            if (online)
            {
                peer.ConnectOnline("app-asia.exitgamescloud.com");
                peer.Do(() => PhotonNetwork.JoinRoom("Court One", false));
            }
            else
            {
                peer.Lan.StartConnection();
                Until(() => peer.Lan.GetRoomList().Length == 1);
                peer.JoinLan(peer.Lan.GetRoomList()[0]);
            }
            // The join is complete once the game shows the other player's name in the second
            // booth.
            Until(() => Text(Waiting + "SelectCharacter2/TxtName") == "Rival");
            return peer;
        }

        // The game hosts; the other player joins, both sync their players, both are ready, the host starts.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WaitingRoomSyncsBothPlayersAndTheHostStartsTheMatch(bool online)
        {
            Peer peer = PeerJoinsGameRoom(online);
            Assert.Equal(DataManager.Instance.GetThisCharacterData().FullName, Text(Waiting + "SelectCharacter1/TxtName"));
            // The record comes from the peer's model data.
            Assert.Equal("W 3 / L 1", Text(Waiting + "SelectCharacter2/TxtWinLose"));
            // Polled rather than asserted at once.
            Until(() => Text(Waiting + "SelectCharacter2/StatBox/TxtAccuracyValue") == "50");
            Assert.True(GameObject.Find(Waiting + "SelectCharacter2/Image").activeSelf);
            // The booths' models wear each player's look: here the other player's hair 3 (red) and head 4.
            Transform model = GameObject.Find("PlayerAvatar2/AvatarModel/geo_G/mesh_G/body_G").transform;
            // Of the four hair meshes, only the third is shown.
            Assert.Equal(new[] { false, false, true, false }, model.Find("hair_G").Cast<Transform>().Select(t => t.gameObject.activeSelf));
            Assert.True(model.Find("head_G/head_4").gameObject.activeSelf);
            Assert.Equal(new Color(1f, 0f, 0f, 1f), model.Find("hair_G/hair_3").GetComponent<Renderer>().material.color);
            Assert.NotNull(GameObject.Find("PlayerAvatar1/AvatarModel/geo_G/mesh_G/body_G/hair_G/hair_1"));
            // The peer received the game's model sent as player 1.
            Assert.Contains("NetworkPresetPlayerModel 1", peer.Room.Calls);

            Driver.Click(Waiting + "TitleBanner/BtnNext");
            // The first Next marks the game ready and shows the waiting text.
            Assert.Equal("Waiting for the other player...", Text(Waiting + "TitleBanner/TxtWaiting"));
            // The peer declares itself ready as player 2, which turns the host's button to Start.
            Peer.Send(peer.Root, "OnSyncEvent", RPCMode.All, PhotonTargets.All, 2, (int)MultiplayerEventType.LOADGAME);
            Until(() => Text(Waiting + "TitleBanner/TxtNext") == "Start");
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            RunUntilLoaded("LoadingScene");
            // The start goes through the loading scene with the match scene as the next level.
            Assert.Equal("InGameMultiplayerScene", SceneManager.GetInstance().GetNextLevel());
            Until(() => peer.Room.Calls.Contains("NetworkStartGame"));
            // The scene manager is a shared instance, so its loading flag is cleared before the
            // test ends.
            SceneManager.GetInstance().SetIsLoading(false);
        }

        // The other player hosts a room; the game's lobby lists it.
        private Peer HostedByPeer(bool online, string password)
        {
            // The peer hosts as player 1 before the game opens its lobby. Online it uses Asia, the
            // region the game's lobby starts on.
            Peer peer = new Peer(online, 1);
            if (online)
            {
                peer.ConnectOnline("app-asia.exitgamescloud.com");
                peer.HostOnline("Court One", password);
            }
            else
            {
                peer.HostLan("Court One", password);
            }
            OpenLobby(online ? GameMode.ONLINE : GameMode.LAN);
            RefreshUntil(1);
            return peer;
        }

        // The game joins from the list (with the password if the room has one), syncs, is ready, and the
        // host's start loads the match.
        [Theory]
        [InlineData(false, "")]
        [InlineData(true, "")]
        [InlineData(false, "secret")]
        [InlineData(true, "secret")]
        public void JoiningARoomSyncsWithTheHostAndItsStartLoadsTheMatch(bool online, string password)
        {
            Peer peer = HostedByPeer(online, password);
            Driver.Click(Lobby + "Join Game");
            // The password popup is filled in only when the room has a password.
            if (password.Length > 0)
            {
                Driver.Type("Lobby/PopUpBox/PopUpPassword/PasswordInput", password);
                Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnOk");
            }
            RunUntilLoaded("MultiplayerWaitingScene");
            // Having joined, the game is player 2 and the host fills the first booth.
            Until(() => Text(Waiting + "SelectCharacter1/TxtName") == "Rival");
            Assert.Equal(DataManager.Instance.GetThisCharacterData().FullName, Text(Waiting + "SelectCharacter2/TxtName"));
            // The host side records the game's model event under id 2.
            Until(() => peer.Room.Calls.Contains("OnSyncEvent 2 PLAYERMODEL"));
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            // Next makes the game report LOADGAME to the host.
            Until(() => peer.Room.Calls.Contains("OnSyncEvent 2 LOADGAME"));
            // The peer, as host, starts the match for everyone.
            Peer.Send(peer.Root, "NetworkStartGame", RPCMode.All, PhotonTargets.All);
            Until(() => Application.loadedLevelName == "LoadingScene");
            Assert.Equal("InGameMultiplayerScene", SceneManager.GetInstance().GetNextLevel());
            SceneManager.GetInstance().SetIsLoading(false);
        }

        [Fact]
        public void AWrongPasswordAndAFullRoomAreRefused()
        {
            Peer peer = HostedByPeer(false, "secret");
            Driver.Click(Lobby + "Join Game");
            Driver.Type("Lobby/PopUpBox/PopUpPassword/PasswordInput", "guess");
            Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnOk");
            // A wrong password shows the invalid-password text and the popup stays open.
            Assert.True(GameObject.Find("Lobby/PopUpBox/PopUpPassword/TxtInvalidPassword").activeSelf);
            Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnCancel");
            Driver.Wait(1f);
            Assert.Null(GameObject.Find("Lobby/PopUpBox"));

            // A third lobby outside any network scope. Its join is marked only in the LAN lobby,
            // which raises the room's joined count to 2.
            LanLobby other = new GameObject("Other").AddComponent<LanLobby>();
            other.GameSetting = Peer.Version;
            other.StartConnection();
            Until(() => other.GetRoomList().Length == 1);
            other.JoinRoom(other.GetRoomList()[0].RoomId);
            Until(() =>
            {
                Driver.Click("Lobby/TopBar/RefreshBtn");
                // The index is 0 because the peer hosts the only room.
                return MultiplayerConnectionManager.Instance.GetRoomList()[0].JoinedPlayer == 2;
            });
            Driver.Click(Lobby + "Join Game");
            Driver.Type("Lobby/PopUpBox/PopUpPassword/PasswordInput", "secret");
            Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnOk");
            // Even the right password is refused once the room is full.
            Assert.Equal("Unable to join: the room is full.", Text("AlertPopUpBox/Text"));
            Driver.Wait(2f);
            // After the alert, the game stays in the lobby.
            Assert.Equal("MultiplayerLobbyScene", Application.loadedLevelName);
        }

        [Fact]
        public void QuickGameJoinsAnOpenOnlineRoom()
        {
            Peer peer = HostedByPeer(true, string.Empty);
            Driver.Click(Lobby + "Quick Game");
            // A dialog is shown while the search runs.
            Assert.Equal("Looking for a room...", Text("DialogPopUpBox/Text"));
            RunUntilLoaded("MultiplayerWaitingScene");
            Until(() => Text(Waiting + "SelectCharacter1/TxtName") == "Rival");
        }

        // A player whose host leaves the waiting room is told so and goes back to the lobby; a host is told
        // when the other player leaves.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LeavingTheWaitingRoomIsShownToTheOtherPlayer(bool online)
        {
            Peer peer = HostedByPeer(online, string.Empty);
            Driver.Click(Lobby + "Join Game");
            RunUntilLoaded("MultiplayerWaitingScene");
            Until(() => Text(Waiting + "SelectCharacter1/TxtName") == "Rival");
            // Online the peer leaves the room. On LAN it only cancels the listed room.
            if (online) peer.Do(() => PhotonNetwork.LeaveRoom());
            else peer.Lan.CancelRoom();
            Until(() => Text("AlertPopUpBox/Text") == "The host has closed the room.");
            Driver.Click("AlertMessage(Clone)/btn_1");
            RunUntilLoaded("MultiplayerLobbyScene");
            Driver.Wait(1f);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheHostIsToldWhenTheOtherPlayerLeaves(bool online)
        {
            // The game hosts here, so the alert is about the other player.
            Peer peer = PeerJoinsGameRoom(online);
            if (online) peer.Do(() => PhotonNetwork.LeaveRoom());
            else
            {
                // On LAN, both the cancel and a disconnect inside the peer's scope are needed.
                peer.Lan.CancelRoom();
                peer.Do(Network.Disconnect);
            }
            Until(() => Text("AlertPopUpBox/Text") == "The other player has left the room.");
            // The second booth is emptied, and confirming the alert keeps the host in the waiting
            // room.
            Assert.Equal(string.Empty, Text(Waiting + "SelectCharacter2/TxtName"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            Assert.Equal("MultiplayerWaitingScene", Application.loadedLevelName);
        }

        // The Photon service goes away: the lobby sends the player back to the menu, the waiting room to the lobby.
        [Theory]
        [InlineData(false, "MainMenu")]
        [InlineData(true, "MultiplayerLobbyScene")]
        public void LosingTheOnlineServiceAlertsAndGoesBack(bool inWaitingRoom, string back)
        {
            // In the waiting room the game hosts alone; otherwise the peer hosts and the game sits
            // in the lobby. For example, inWaitingRoom true expects a return to
            // MultiplayerLobbyScene.
            if (inWaitingRoom)
            {
                OpenLobby(GameMode.ONLINE);
                CreateRoom("Court One", string.Empty);
            }
            else
            {
                HostedByPeer(true, string.Empty);
            }
            // Stopping the relay cuts off every Photon client at once.
            PhotonRelay.Stop();
            Until(() => Text("AlertPopUpBox/Text") == "Failed to connect to the server.");
            Driver.Click("AlertMessage(Clone)/btn_1");
            RunUntilLoaded(back);
            Driver.Wait(1f);
        }

        /// <summary>
        /// Each access looks the object up again, so it finds the match scene's current object.
        /// </summary>
        private static MultiGameplayController Gameplay => GameObject.Find("GameController").GetComponent<MultiGameplayController>();
        private static Ball Shuttle => GameObject.Find("Ball").GetComponent<Ball>();
        private static InputController Input => GameObject.Find("InputController").GetComponent<InputController>();

        // Runs frames, letting the network deliver between them, until the condition holds (at most the game seconds).
        private static void Play(Func<bool> done, float seconds)
        {
            // The budget is seconds * 60 frames; 5 s allows up to 300 steps. The 1 ms sleep lets
            // network messages arrive between frames. On failure, the message lists what
            // Driver.Screen returns.
            for (int i = 0; i < seconds * 60 && !done(); i++)
            {
                Engine.Step();
                Thread.Sleep(1);
            }
            Assert.True(done(), string.Join(" | ", Driver.Screen()));
        }

        // The game hosts, the other player joins; both are ready, the host starts, both tap the board's OK.
        private PeerMatch ToMatch(bool online)
        {
            Peer peer = PeerJoinsGameRoom(online);
            // A second peer object named as the game's in-game controller, added to the peer's
            // scope. Online it takes view id 1. It is created before the match loads and
            // DontDestroyOnLoad keeps it through that load.
            GameObject side = new GameObject("MultiplayerInGameController");
            UnityEngine.Object.DontDestroyOnLoad(side);
            peer.Scope.Add(side);
            if (online) side.AddComponent<PhotonView>().viewID = 1;
            else side.AddComponent<NetworkView>();
            PeerMatch match = side.AddComponent<PeerMatch>();
            match.Player = peer;
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            // The peer declares itself ready as player 2, as in the waiting-room test.
            Peer.Send(peer.Root, "OnSyncEvent", RPCMode.All, PhotonTargets.All, 2, (int)MultiplayerEventType.LOADGAME);
            Until(() => Text(Waiting + "TitleBanner/TxtNext") == "Start");
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            RunUntilLoaded("InGameMultiplayerScene");
            Play(() =>
            {
                GameObject ok = GameObject.Find("InformationBoard/InfoButton");
                // The OK button is clicked only once it is fully scaled in and no tween runs on
                // it.
                return ok != null && ok.transform.localScale.x > 0.99f && !LeanTween.isTweening(ok);
            }, 20f);
            Driver.Click("InformationBoard/InfoButton");
            // The match has begun once the peer received the start and the game has chosen a
            // hitter.
            Play(() => match.Calls.Contains("NetworkStartGame") && Gameplay.GetCurrentHitter() != PlayerType.NONE, 10f);
            return match;
        }

        /// <summary>
        /// The game may swipe only when it is the hitter and both swipe and player input are
        /// enabled.
        /// </summary>
        private bool GamesTurn => Gameplay.GetCurrentHitter() == PlayerType.PLAYER && Input.GetEnableSwipe() && Input.GetIsPlayerInputEnabled();

        // The first stroke of the match: the game's serve (a swipe), or the other player's serve that comes over.
        private void Serve(PeerMatch peer)
        {
            if (Gameplay.GetCurrentHitter() == PlayerType.PLAYER)
            {
                Play(() => GamesTurn, 5f);
                // An upward swipe from the lower middle of the screen.
                Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
                Play(() => peer.Calls.Contains("NetworkSwipeComplete"), 5f);
            }
            else
            {
                Play(() => Gameplay.GetIsServing(), 5f);
                // The peer serves from where its Opponent stands; the assertion then checks that
                // the game's shuttle took the sent target.
                peer.Hit(new Vector3(0.5f, 0f, -4.5f), GameObject.Find("Opponent").transform.position);
                Play(() => Shuttle.CurrentMovementType != Ball.MovementType.None, 5f);
                Assert.Equal(new Vector3(0.5f, 0f, -4.5f), Shuttle.GetTargetPosition());
            }
        }

        // The serve reaches the other side; the shuttle lands on both, the host (the game) decides the point
        // and both show it.
        [Fact]
        public void TheServeReachesTheOtherSideAndTheHostsPointShowsOnBoth()
        {
            // LAN match.
            PeerMatch peer = ToMatch(false);
            Serve(peer);
            Play(() => peer.Calls.Any(c => c.StartsWith("NetworkRoundOver")), 20f);
            // Example: "NetworkRoundOver 2" gives winner 2, so Player2Score1 must read "1" and
            // Player1Score1 (3 - 2 = 1) must read "0".
            int winner = int.Parse(peer.Calls.First(c => c.StartsWith("NetworkRoundOver")).Split(' ')[1]);
            Assert.Equal("1", Text("InGameUi/ScoreDisplay/Player" + winner + "Score1"));
            Assert.Equal("0", Text("InGameUi/ScoreDisplay/Player" + (3 - winner) + "Score1"));
        }

        // The shuttle flies at the side's player, over the net.
        private bool ComingAt(PlayerType side)
        {
            // The sign flips the check per side. For PLAYER2 (+1), the shuttle must be past z 0.5
            // with a target at z > 0. For PLAYER (-1), it must be below z -0.5 with a target at z
            // < 0. The shuttle must also be moving and the serve over.
            float sign = side == PlayerType.PLAYER ? -1f : 1f;
            return Gameplay.GetCurrentHitter() == side && !Gameplay.GetIsServing() && Shuttle.CurrentMovementType != Ball.MovementType.None
                && Shuttle.transform.position.z * sign > 0.5f && Shuttle.GetTargetPosition().z * sign > 0f;
        }

        // In a rally each side's supershot reaches the other: the other player's is struck here at its
        // target, the game's own (a two-finger swipe with a full bar) is sent over.
        [Fact]
        public void SupershotsReachTheOtherSide()
        {
            PeerMatch peer = ToMatch(true);
            Serve(peer);
            // Either the shuttle already flies at the peer, or it is the game's turn and its
            // stroke must send it there.
            Play(() => ComingAt(PlayerType.PLAYER2) || (ComingAt(PlayerType.PLAYER) && GamesTurn), 10f);
            if (!ComingAt(PlayerType.PLAYER2)) Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
            Play(() => ComingAt(PlayerType.PLAYER2), 10f);
            Vector3 at = Shuttle.transform.position;
            Vector3 target = new Vector3(-1f, 0f, -5f);
            // The peer's supershot starts from the shuttle's x and z at 2.5 high, as an attacking
            // BackSmash with height 1, aimed at the game's side (z -5).
            peer.Send("NetworkSupershot", target, new Vector3(at.x, 2.5f, at.z), (int)Ball.MovementType.BackSmash, true, 1);
            // The game's shuttle takes the supershot as an attack.
            Play(() => Shuttle.GetComponent<SuperShot>().IsAttack, 2f);
            Play(() => Shuttle.CurrentMovementType == Ball.MovementType.BackSmash && Shuttle.GetTargetPosition() == target, 10f);

            // Fills the game player's supershot bar so the two-finger swipe triggers one.
            GameObject.Find("Player").GetComponent<CharDataHolder>().SuperShot.Increment(100f);
            Play(() => ComingAt(PlayerType.PLAYER) && GamesTurn, 10f);
            Driver.Swipe(new Vector2(600, 150), new Vector2(600, 450), new Vector2(680, 150), new Vector2(680, 450));
            Play(() => peer.Calls.Contains("NetworkSupershot"), 5f);
            // The game's supershot was aimed at the peer's side.
            Assert.True(peer.Target.z > 0f);
        }

        private bool PoorConnection => GameObject.Find("InGameUi/PoorConnection") != null;

        // After the game's stroke nothing comes from the other side: the poor-connection icon at 1.8 s (gone
        // when a message comes), the waiting dialog at 30 s; the other player has left: at 45 s the match
        // ends with the message and goes back to the lobby. The timers run on the game's frames.
        [Fact]
        public void SilenceShowsTheIconThenTheWaitingDialogAndALeftPlayerEndsTheMatch()
        {
            // LAN match.
            PeerMatch peer = ToMatch(false);
            // When the peer serves, the game first waits for that serve to come at it, so the
            // silent stroke is always the game's own.
            if (Gameplay.GetCurrentHitter() == PlayerType.PLAYER2)
            {
                Serve(peer);
                Play(() => ComingAt(PlayerType.PLAYER) && GamesTurn, 10f);
            }
            Play(() => GamesTurn, 5f);
            Assert.False(PoorConnection);
            // From here the peer records the game's events but answers none of them.
            peer.Silent = true;
            Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
            // The icon is expected at 1.8 s; 2.5 s of frames leaves some margin.
            Play(() => PoorConnection, 2.5f);
            // A single event from the other side is enough to clear the icon.
            peer.Send("OnSyncEvent", 2, (int)MultiplayerEventType.HITBALL);
            Play(() => !PoorConnection, 1f);

            // 29.5 s in, no dialog yet; after one more second the waiting dialog is up.
            Driver.Wait(29.5f);
            Assert.Null(GameObject.Find("DialogPopUpBox/Text"));
            Driver.Wait(1f);
            Assert.Equal("Waiting for the other player...", Text("DialogPopUpBox/Text"));
            // The peer leaves: it cancels its LAN room and disconnects inside its own scope.
            peer.Player.Lan.CancelRoom();
            peer.Player.Do(Network.Disconnect);
            // 15 more seconds bring the total to about 45.5 s, past the 45 s limit, so the
            // lost-connection message shows.
            Driver.Wait(15f);
            Assert.Equal("The connection to the other player was lost.", Text("DialogPopUpBox/Text"));
            Driver.Click("DialogMessage(Clone)/btn_1");
            RunUntilLoaded("MultiplayerLobbyScene");
            Driver.Wait(1f);
        }
    }
}
