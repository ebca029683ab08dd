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
        public readonly List<string> Calls = new List<string>();
        public string Data = "0,Rival,Rival,Rival,JAPAN,0,0|40,35,50,0,0,0|2,1,1,1,1|200,300,400,100|3,1";
        public int Id;
        public bool InLobby, InRoom;

        [RPC] private void ReadySyncPlayerModel()
        {
            Calls.Add("ReadySyncPlayerModel");
            Peer.Send(gameObject, "NetworkPresetPlayerModel", RPCMode.Others, PhotonTargets.Others, Id, Data);
        }

        [RPC] private void NetworkPresetPlayerModel(int id, string data)
        {
            Calls.Add("NetworkPresetPlayerModel " + id);
            Peer.Send(gameObject, "OnSyncEvent", RPCMode.All, PhotonTargets.All, Id, (int)MultiplayerEventType.PLAYERMODEL);
        }

        [RPC] private void OnSyncEvent(int id, int type) { Calls.Add("OnSyncEvent " + id + " " + (MultiplayerEventType)type); }

        [RPC] private void NetworkStartGame() { Calls.Add("NetworkStartGame"); }

        // As the host's waiting room does once the room is full.
        private void OnPlayerConnected() { Peer.Send(gameObject, "ReadySyncPlayerModel", RPCMode.All, PhotonTargets.All); }

        private void OnPhotonPlayerConnected() { OnPlayerConnected(); }

        private void OnConnectedToMaster() { InLobby = true; }

        private void OnJoinedRoom() { InRoom = true; }
    }

    /// <summary>The other player, in this process: a LAN lobby and its own network side (NetworkScope),
    /// hosting or joining rooms the way the game's MultiplayerConnectionLan / Online do.</summary>
    public class Peer
    {
        public readonly NetworkScope Scope;
        public readonly GameObject Root;
        public readonly LanLobby Lan;
        public readonly PeerRoom Room;

        public Peer(bool online, int id)
        {
            Root = new GameObject("WaitingRoomController");
            UnityEngine.Object.DontDestroyOnLoad(Root);
            Scope = new NetworkScope(Root);
            Lan = Root.AddComponent<LanLobby>();
            Lan.GameSetting = Version;
            Room = Root.AddComponent<PeerRoom>();
            Room.Id = id;
            if (online) Root.AddComponent<PhotonView>().viewID = RPCEvent.PRESETSTARTGAME;
            else Root.AddComponent<NetworkView>();
        }

        public static string Version
        {
            get { return "JumpSmash2015-" + DataManager.Instance.GameVersion; }
        }

        public static Hashtable Properties(string password, int score = 21, int stadium = 1)
        {
            return new Hashtable { { "password", password }, { "host", "Rival" }, { "score", score }, { "stadium", stadium } };
        }

        public void Do(Action action)
        {
            NetworkScope saved = NetworkScope.Current;
            NetworkScope.Current = Scope;
            try { action(); } finally { NetworkScope.Current = saved; }
        }

        public void HostLan(string name, string password)
        {
            Lan.CreateRoom(name, 2, Properties(password));
            Do(() => Network.InitializeServer(2, 25002, false));
        }

        public void JoinLan(LobbyInfo room)
        {
            Lan.JoinRoom(room.RoomId);
            Do(() => Network.Connect(room.IPAddress, 25002));
        }

        public void ConnectOnline(string region)
        {
            Do(() => PhotonNetwork.ConnectToMaster(region, 5055, DataManager.Instance.PhotonAppId, Version));
            MultiplayerTests.Until(() => Room.InLobby);
        }

        public void HostOnline(string name, string password)
        {
            Hashtable p = Properties(password);
            ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
            foreach (DictionaryEntry e in p) properties[e.Key] = e.Value;
            Do(() => PhotonNetwork.CreateRoom(name, true, true, 2, properties, p.Keys.Cast<string>().ToArray()));
            MultiplayerTests.Until(() => Room.InRoom);
        }

        public static void Send(GameObject target, string method, RPCMode lan, PhotonTargets online, params object[] args)
        {
            PhotonView view = target.GetComponent<PhotonView>();
            if (view != null) view.RPC(method, online, args);
            else target.GetComponent<NetworkView>().RPC(method, lan, args);
        }
    }

    public class MultiplayerTests : GameTest
    {
        private const string Lobby = "Lobby/MiddleBarFinding/BtmBar/";
        private const string Waiting = "MultiplayerWaiting/";

        // Each test starts with no Photon rooms: the next client starts the relay again.
        public MultiplayerTests()
        {
            PhotonRelay.Stop();
        }

        /// <summary>Runs frames and lets real time pass too (the network runs in real time) until the condition holds.</summary>
        public static void Until(Func<bool> condition, float seconds = 20f)
        {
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
            Driver.Wait(1.5f);
        }

        private static MultiplayerMyRoom[] Rows()
        {
            return UnityEngine.Object.FindObjectsOfType<MultiplayerMyRoom>();
        }

        // Refresh until the list shows the given number of rooms.
        private static void RefreshUntil(int rooms)
        {
            Until(() =>
            {
                Driver.Click("Lobby/TopBar/RefreshBtn");
                return Rows().Length == rooms;
            });
        }

        private static string Cell(MultiplayerMyRoom row, string column)
        {
            return row.transform.Find(column).GetComponent<Text>().text;
        }

        private static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            return go == null ? null : go.GetComponent<Text>().text;
        }

        private void CreateRoom(string name, string password)
        {
            Driver.Click(Lobby + "Create Game");
            Driver.Wait(1.5f);
            Driver.Type("Lobby/MiddleBarCreating/RoomNameInput", name);
            Driver.Type("Lobby/MiddleBarCreating/PasswordInput", password);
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
            Assert.Equal("Local", Text("Lobby/TopBar/TxtLobby"));
            Assert.Null(GameObject.Find("Lobby/TopBar/Server"));
            Peer peer = new Peer(false, 1);
            peer.HostLan("Court One", "secret");
            RefreshUntil(1);
            MultiplayerMyRoom row = Rows()[0];
            Assert.Equal(new[] { "1", "Court One", "21 Points", "Rival" }, new[] { "Room", "Name", "MatchType", "Host" }.Select(c => Cell(row, c)));
            Assert.True(row.transform.Find("Lock").gameObject.activeSelf);
            peer.Lan.CancelRoom();
            RefreshUntil(0);
        }

        [Fact]
        public void OnlineLobbyShowsTheRoomsOfThePickedRegion()
        {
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
            Assert.False(Rows()[0].transform.Find("Lock").gameObject.activeSelf);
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
            peer.Lan.StartConnection();
            Until(() => peer.Lan.GetRoomList().Length == 1);
            LobbyInfo room = peer.Lan.GetRoomList()[0];
            Assert.Equal("Court One", room.RoomName);
            Assert.Equal(new object[] { "secret", DataManager.Instance.GetThisCharacterData().FullName, 11, DataManager.Instance.StadiumID },
                new[] { "password", "host", "score", "stadium" }.Select(k => room.CustomProperties[k]));
            Assert.NotEqual(1, DataManager.Instance.StadiumID);
        }

        // The game hosts a room; the other player joins it.
        private Peer PeerJoinsGameRoom(bool online)
        {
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
            Assert.Equal("W 3 / L 1", Text(Waiting + "SelectCharacter2/TxtWinLose"));
            Until(() => Text(Waiting + "SelectCharacter2/StatBox/TxtAccuracyValue") == "50");
            Assert.True(GameObject.Find(Waiting + "SelectCharacter2/Image").activeSelf);
            Assert.Contains("NetworkPresetPlayerModel 1", peer.Room.Calls);

            Driver.Click(Waiting + "TitleBanner/BtnNext");
            Assert.Equal("Waiting for the other player...", Text(Waiting + "TitleBanner/TxtWaiting"));
            Peer.Send(peer.Root, "OnSyncEvent", RPCMode.All, PhotonTargets.All, 2, (int)MultiplayerEventType.LOADGAME);
            Until(() => Text(Waiting + "TitleBanner/TxtNext") == "Start");
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            RunUntilLoaded("LoadingScene");
            Assert.Equal("InGameMultiplayerScene", SceneManager.GetInstance().GetNextLevel());
            Until(() => peer.Room.Calls.Contains("NetworkStartGame"));
            SceneManager.GetInstance().SetIsLoading(false);
        }

        // The other player hosts a room; the game's lobby lists it.
        private Peer HostedByPeer(bool online, string password)
        {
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
            if (password.Length > 0)
            {
                Driver.Type("Lobby/PopUpBox/PopUpPassword/PasswordInput", password);
                Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnOk");
            }
            RunUntilLoaded("MultiplayerWaitingScene");
            Until(() => Text(Waiting + "SelectCharacter1/TxtName") == "Rival");
            Assert.Equal(DataManager.Instance.GetThisCharacterData().FullName, Text(Waiting + "SelectCharacter2/TxtName"));
            Until(() => peer.Room.Calls.Contains("OnSyncEvent 2 PLAYERMODEL"));
            Driver.Click(Waiting + "TitleBanner/BtnNext");
            Until(() => peer.Room.Calls.Contains("OnSyncEvent 2 LOADGAME"));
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
            Assert.True(GameObject.Find("Lobby/PopUpBox/PopUpPassword/TxtInvalidPassword").activeSelf);
            Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnCancel");
            Driver.Wait(1f);
            Assert.Null(GameObject.Find("Lobby/PopUpBox"));

            LanLobby other = new GameObject("Other").AddComponent<LanLobby>();
            other.GameSetting = Peer.Version;
            other.StartConnection();
            Until(() => other.GetRoomList().Length == 1);
            other.JoinRoom(other.GetRoomList()[0].RoomId);
            Until(() =>
            {
                Driver.Click("Lobby/TopBar/RefreshBtn");
                return MultiplayerConnectionManager.Instance.GetRoomList()[0].JoinedPlayer == 2;
            });
            Driver.Click(Lobby + "Join Game");
            Driver.Type("Lobby/PopUpBox/PopUpPassword/PasswordInput", "secret");
            Driver.Click("Lobby/PopUpBox/PopUpPassword/BtnOk");
            Assert.Equal("Unable to join: the room is full.", Text("AlertPopUpBox/Text"));
            Driver.Wait(2f);
            Assert.Equal("MultiplayerLobbyScene", Application.loadedLevelName);
        }

        [Fact]
        public void QuickGameJoinsAnOpenOnlineRoom()
        {
            Peer peer = HostedByPeer(true, string.Empty);
            Driver.Click(Lobby + "Quick Game");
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
            Peer peer = PeerJoinsGameRoom(online);
            if (online) peer.Do(() => PhotonNetwork.LeaveRoom());
            else
            {
                peer.Lan.CancelRoom();
                peer.Do(Network.Disconnect);
            }
            Until(() => Text("AlertPopUpBox/Text") == "The other player has left the room.");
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
            if (inWaitingRoom)
            {
                OpenLobby(GameMode.ONLINE);
                CreateRoom("Court One", string.Empty);
            }
            else
            {
                HostedByPeer(true, string.Empty);
            }
            PhotonRelay.Stop();
            Until(() => Text("AlertPopUpBox/Text") == "Failed to connect to the server.");
            Driver.Click("AlertMessage(Clone)/btn_1");
            RunUntilLoaded(back);
            Driver.Wait(1f);
        }
    }
}
