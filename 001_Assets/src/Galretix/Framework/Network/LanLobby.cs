/*
 * Runs a room lobby for games on one machine over loopback sockets, with several kinds of
 * background work: a UDP listener thread that fills the heard-room table, a host's accept thread
 * plus one thread per joined player, a player's link thread, and a timer that re-announces the
 * hosted room. The room fields those threads share with the game's calls (heardRooms, the hosted
 * room and its flag, joiners, joinLink) are guarded by gate, and every event goes through the
 * events queue, so handlers only run inside Update on the game's frame. A host calls CreateRoom,
 * then CloseRoom when the match starts and CancelRoom to end it. A player calls StartConnection,
 * reads GetRoomList, then calls JoinRoom.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Galretix.Framework.Network {
	/// <summary>
	/// LAN rooms: a host announces its room by UDP to Address on the ports broadcastPort ..
	/// broadcastPort + ListenSlots - 1 (each lobby listens on the first free one, so several games on one
	/// machine all hear it); a player joins by holding a TCP link to the host's connectedPort, which
	/// the host counts and which tells either side when the other has left. The game itself runs on
	/// the legacy Network, at the room's IPAddress. Events are raised on the game's frame (Update).
	/// </summary>
	public class LanLobby : MonoBehaviour {
		/// <summary>The LAN: where announcements go and hosts listen (JUMPSMASH_LAN_ADDRESS, default 127.0.0.1; loopback only).</summary>
		public static string Address = Environment.GetEnvironmentVariable("JUMPSMASH_LAN_ADDRESS") ?? "127.0.0.1";
		/// <summary>
		/// With broadcastPort 25012, lobbies bind the first free port of 25012 to 25019, and every
		/// announcement goes to all eight, so a ninth lobby on the machine finds no port.
		/// </summary>
		public static int ListenSlots = 8;
		/// <summary>
		/// Well under RoomTimeoutSeconds, so a live room is refreshed about six times before
		/// GetRoomList would drop it.
		/// </summary>
		public static int AnnounceMilliseconds = 500;
		/// <summary>
		/// A host that vanishes without sending a Gone packet drops off the list once it has been
		/// silent this long.
		/// </summary>
		public static double RoomTimeoutSeconds = 3.0;

		/// <summary>
		/// Heard ignores any packet whose first string differs, so stray datagrams on the ports are
		/// skipped.
		/// </summary>
		private const string Magic = "JumpsmashLan1";
		/// <summary>
		/// Kind 1 carries the full room; kind 2 carries only the id of a room to remove.
		/// </summary>
		private const byte RoomPacket = 1;
		private const byte GonePacket = 2;

		public int broadcastPort = 25012;
		/// <summary>
		/// A single TCP port per machine, so a second host on the same machine fails in CreateRoom
		/// while the first holds it.
		/// </summary>
		public int connectedPort = 25022;

		public event Action OnHostLeft;
		public event Action OnPlayerLeft;
		public event Action OnStartConnected;
		public event Action OnStartConnectFailed;

		/// <summary>
		/// Sent in every announcement and join request; rooms with another setting are not listed,
		/// and joins with another setting are refused.
		/// </summary>
		private string gameSetting = string.Empty;

		private readonly object gate = new object();
		/// <summary>
		/// Handlers queued by Raise from any thread, run in order by Update.
		/// </summary>
		private readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		/// <summary>
		/// Room id to the last copy heard and the UTC time it was heard, which the timeout is
		/// measured from.
		/// </summary>
		private readonly Dictionary<string, KeyValuePair<LobbyInfo, DateTime>> heardRooms = new Dictionary<string, KeyValuePair<LobbyInfo, DateTime>>();

		private UdpClient listener;

		private LobbyInfo hostedRoom;
		/// <summary>
		/// While true, ServeJoiner refuses joins and Announce stays silent.
		/// </summary>
		private bool hostedClosed;
		private TcpListener joinListener;
		/// <summary>
		/// A link's presence here is what counts it in ConnectedPlayer.
		/// </summary>
		private readonly List<TcpClient> joiners = new List<TcpClient>();
		private UdpClient announcer;
		private Timer announceTimer;

		private LobbyInfo joinedRoom;
		private TcpClient joinLink;

		public string GameSetting {
			get { return gameSetting; }
			// Null becomes empty because BinaryWriter.Write throws on a null string.
			set { gameSetting = value ?? string.Empty; }
		}

		private void Update() {
			Action raise;
			while (events.TryDequeue(out raise)) {
				raise();
			}
		}

		private void OnDestroy() {
			CloseConnection();
		}

		// Connection =================================================================================

		/// <summary>Starts hearing room announcements; raises OnStartConnected, or OnStartConnectFailed when no port is free.</summary>
		public void StartConnection() {
			// A second call keeps the existing listener and only raises OnStartConnected again.
			if (listener == null) {
				IPAddress address = LanAddress();
				// Binding throws SocketException while another lobby holds a port, so the first
				// free slot wins.
				for (int i = 0; i < ListenSlots && listener == null; i++) {
					try {
						listener = new UdpClient(new IPEndPoint(address, broadcastPort + i));
					}
					catch (SocketException) {
					}
				}
				if (listener == null) {
					Debug.LogError("LanLobby: no free port from " + broadcastPort + " to hear rooms on.");
					Raise(() => OnStartConnectFailed);
					return;
				}
				// The thread keeps the socket it was started with; closing that socket makes
				// Receive throw and ends the thread.
				UdpClient heard = listener;
				Thread thread = new Thread(() => Listen(heard));
				thread.IsBackground = true;
				thread.Name = "LanLobby listener";
				thread.Start();
			}
			Raise(() => OnStartConnected);
		}

		/// <summary>Leaves or cancels any room and stops hearing announcements.</summary>
		public void CloseConnection() {
			// Cancelling first sends the hosted room's Gone packet and closes its players before
			// listening stops.
			CancelRoom();
			if (listener != null) {
				listener.Close();
				listener = null;
			}
			lock (gate) {
				heardRooms.Clear();
			}
		}

		// Hosting ====================================================================================

		/// <summary>Hosts a room: listens for players on connectedPort and announces the room until it is closed or cancelled.</summary>
		public void CreateRoom(string roomName, int maxPlayer, Hashtable customProperties) {
			// Only one room at a time: any room hosted or joined before is dropped.
			CancelRoom();
			IPAddress address = LanAddress();
			TcpListener joins = new TcpListener(address, connectedPort);
			try {
				joins.Start();
			}
			catch (SocketException e) {
				Debug.LogError("LanLobby: can't host on port " + connectedPort + ": " + e.Message);
				Raise(() => OnStartConnectFailed);
				return;
			}

			LobbyInfo room = new LobbyInfo();
			// A fresh id per room, so a Gone packet or join request for an older room never
			// matches this one.
			room.RoomId = Guid.NewGuid().ToString("N");
			room.RoomName = roomName;
			room.MaxPlayer = maxPlayer;
			// The host counts as the first player.
			room.ConnectedPlayer = 1;
			// Copied, so later changes to the caller's table do not alter the announced room.
			room.CustomProperties = customProperties == null ? new Hashtable() : new Hashtable(customProperties);
			room.IPAddress = address.ToString();
			room.Port = connectedPort;
			room.GameSetting = gameSetting;

			lock (gate) {
				hostedRoom = room;
				hostedClosed = false;
				joinListener = joins;
				announcer = new UdpClient(new IPEndPoint(address, 0));
			}
			Thread accept = new Thread(() => AcceptJoins(joins, room));
			accept.IsBackground = true;
			accept.Name = "LanLobby host";
			accept.Start();
			// Due time 0 sends the first announcement at once, then repeats every
			// AnnounceMilliseconds on a pool thread.
			announceTimer = new Timer(_ => Announce(), null, 0, AnnounceMilliseconds);
		}

		/// <summary>Host: the room is no longer listed or joinable (the game is starting); its players stay.</summary>
		public void CloseRoom() {
			lock (gate) {
				if (hostedRoom == null || hostedClosed) {
					return;
				}
				// Players already joined keep their links; only new joins and the listing stop.
				hostedClosed = true;
				StopAnnouncing();
			}
		}

		/// <summary>Host: ends the room and sends its players away. Player: leaves the room joined.</summary>
		public void CancelRoom() {
			List<TcpClient> sentAway;
			TcpListener joins;
			TcpClient link;
			lock (gate) {
				// Read before hostedRoom is cleared below, because StopAnnouncing needs the room
				// to send its Gone packet.
				bool hosting = hostedRoom != null;
				hostedClosed = true;
				sentAway = joiners.ToList();
				joiners.Clear();
				joins = joinListener;
				joinListener = null;
				link = joinLink;
				joinLink = null;
				joinedRoom = null;
				if (hosting) {
					StopAnnouncing();
				}
				hostedRoom = null;
				if (announcer != null) {
					announcer.Close();
					announcer = null;
				}
			}
			// Sockets are closed outside the lock: closing them wakes the accept, joiner and link
			// threads, which then take gate themselves.
			if (joins != null) {
				joins.Stop();
			}
			foreach (TcpClient c in sentAway) {
				c.Close();
			}
			if (link != null) {
				link.Close();
			}
		}

		/// <summary>
		/// Ends when joins is stopped, since AcceptTcpClient then throws.
		/// </summary>
		private void AcceptJoins(TcpListener joins, LobbyInfo room) {
			while (true) {
				TcpClient c;
				try {
					c = joins.AcceptTcpClient();
				}
				catch (Exception) {
					return;
				}
				Thread thread = new Thread(() => ServeJoiner(c, room));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		// One player's link: the join request, then held until either side closes it.
		private void ServeJoiner(TcpClient c, LobbyInfo room) {
			try {
				NetworkStream stream = c.GetStream();
				BinaryReader reader = new BinaryReader(stream);
				string roomId = reader.ReadString();
				string setting = reader.ReadString();
				bool accepted;
				lock (gate) {
					// A join is refused when the room was replaced or closed, the id or setting
					// differs, or the room is full; for example, with MaxPlayer 2 and the host
					// counted as 1, one player is admitted and the next refused.
					accepted = hostedRoom == room && !hostedClosed && roomId == room.RoomId && setting == room.GameSetting
						&& room.ConnectedPlayer < room.MaxPlayer;
					if (accepted) {
						joiners.Add(c);
						room.ConnectedPlayer++;
					}
				}
				// One reply byte, 1 for accepted or 0 for refused, read by HoldLink on the
				// player's side.
				stream.WriteByte(accepted ? (byte)1 : (byte)0);
				if (!accepted) {
					c.Close();
					return;
				}
				// Lists show the new count at once instead of waiting for the timer.
				Announce();
				// Nothing is sent on the link; reading until end of stream or an error just waits
				// for the player to close or drop it.
				while (stream.ReadByte() >= 0) {
				}
			}
			catch (Exception) {
			}
			bool left;
			lock (gate) {
				// CancelRoom has already emptied joiners for players it sent away, so only a
				// player that left on its own lowers the count and raises OnPlayerLeft.
				left = joiners.Remove(c);
				if (left) {
					room.ConnectedPlayer--;
				}
			}
			c.Close();
			if (left) {
				Announce();
				Raise(() => OnPlayerLeft);
			}
		}

		private void Announce() {
			lock (gate) {
				// Timer ticks that were already queued when the timer was disposed also send
				// nothing.
				if (hostedRoom == null || hostedClosed || announcer == null) {
					return;
				}
				LobbyInfo room = hostedRoom;
				// The field order here must match the reads in Heard.
				SendToListeners(announcer, Packet(RoomPacket, room.RoomId, w => {
					w.Write(room.GameSetting);
					w.Write(room.RoomName ?? string.Empty);
					w.Write(room.IPAddress);
					w.Write(room.Port);
					w.Write(room.MaxPlayer);
					w.Write(room.ConnectedPlayer);
					WriteProperties(w, room.CustomProperties);
				}));
			}
		}

		// Stops the timer and tells the listeners the room is gone (called under gate).
		private void StopAnnouncing() {
			if (announceTimer != null) {
				announceTimer.Dispose();
				announceTimer = null;
			}
			// With the Gone packet, listeners drop the room at once rather than after
			// RoomTimeoutSeconds.
			if (hostedRoom != null && announcer != null) {
				SendToListeners(announcer, Packet(GonePacket, hostedRoom.RoomId, w => { }));
			}
		}

		private void SendToListeners(UdpClient sender, byte[] packet) {
			IPAddress address = LanAddress();
			// Each lobby listens on whichever slot it got, so every slot is sent to; sends that
			// fail are ignored.
			for (int i = 0; i < ListenSlots; i++) {
				try {
					sender.Send(packet, packet.Length, new IPEndPoint(address, broadcastPort + i));
				}
				catch (Exception) {
				}
			}
		}

		// Joining ====================================================================================

		/// <summary>Joins a listed room: holds a link to its host (OnStartConnectFailed when refused, OnHostLeft when the host goes).</summary>
		public void JoinRoom(string roomId) {
			CancelRoom();
			LobbyInfo room = FindRoom(roomId);
			if (room == null) {
				Debug.LogWarning("LanLobby: room " + roomId + " is not in the room list.");
				// An unknown id still becomes the joined room, with an empty address and no link,
				// and no event is raised.
				joinedRoom = new LobbyInfo();
				joinedRoom.RoomId = roomId;
				joinedRoom.IPAddress = string.Empty;
				return;
			}
			joinedRoom = room;

			TcpClient link = new TcpClient(AddressFamily.InterNetwork);
			try {
				// The announced address goes through the same loopback check, so any other address
				// is reached at 127.0.0.1.
				link.Connect(LanAddress(room.IPAddress), room.Port);
				BinaryWriter writer = new BinaryWriter(link.GetStream());
				writer.Write(room.RoomId);
				writer.Write(gameSetting);
				writer.Flush();
			}
			catch (Exception) {
				link.Close();
				Raise(() => OnStartConnectFailed);
				return;
			}
			// Stored only after the request is sent; from here on, CancelRoom closes it.
			lock (gate) {
				joinLink = link;
			}
			Thread thread = new Thread(() => HoldLink(link));
			thread.IsBackground = true;
			thread.Name = "LanLobby player";
			thread.Start();
		}

		private void HoldLink(TcpClient link) {
			bool accepted = false;
			try {
				NetworkStream stream = link.GetStream();
				// End of stream (-1) counts as refused.
				accepted = stream.ReadByte() == 1;
				if (accepted) {
					while (stream.ReadByte() >= 0) {
					}
				}
			}
			catch (Exception) {
			}
			bool ours;
			lock (gate) {
				// A link closed by CancelRoom or replaced by a newer join is no longer joinLink,
				// so its end raises nothing.
				ours = joinLink == link;
				if (ours) {
					joinLink = null;
				}
			}
			link.Close();
			if (ours) {
				// An accepted link that ends means the host left; a link that never got a 1 means
				// the join failed.
				if (accepted) {
					Raise(() => OnHostLeft);
				}
				else {
					Raise(() => OnStartConnectFailed);
				}
			}
		}

		// Room list ==================================================================================

		/// <summary>The rooms of this game setting heard lately, open and listed by their hosts.</summary>
		public LobbyInfo[] GetRoomList() {
			lock (gate) {
				DateTime now = DateTime.UtcNow;
				foreach (string id in heardRooms.Keys.ToList()) {
					// Expired entries are pruned only here; for example, with the 3.0 s timeout, a
					// room last heard 3.2 s ago is removed.
					if ((now - heardRooms[id].Value).TotalSeconds > RoomTimeoutSeconds) {
						heardRooms.Remove(id);
					}
				}
				return heardRooms.Values.Select(r => r.Key).Where(r => r.GameSetting == gameSetting).OrderBy(r => r.RoomName).ToArray();
			}
		}

		/// <summary>The room joined last (null when none).</summary>
		public LobbyInfo GetJoinedLobbyInfo() {
			return joinedRoom;
		}

		/// <summary>A room from the list (or the one hosted here); an empty one when it is unknown.</summary>
		public LobbyInfo GetRoomInfo(string roomId) {
			LobbyInfo room = FindRoom(roomId);
			if (room == null) {
				Debug.LogWarning("LanLobby: room " + roomId + " is not in the room list.");
				room = new LobbyInfo();
				room.RoomId = roomId;
			}
			return room;
		}

		private LobbyInfo FindRoom(string roomId) {
			lock (gate) {
				// The hosted room is checked first, so the host gets its live object rather than a
				// heard copy.
				if (hostedRoom != null && hostedRoom.RoomId == roomId) {
					return hostedRoom;
				}
				KeyValuePair<LobbyInfo, DateTime> heard;
				// Null is checked first because Dictionary.TryGetValue throws on a null key.
				return roomId != null && heardRooms.TryGetValue(roomId, out heard) ? heard.Key : null;
			}
		}

		private void Listen(UdpClient socket) {
			IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
			while (true) {
				byte[] packet;
				try {
					packet = socket.Receive(ref from);
				}
				catch (Exception) {
					return;
				}
				try {
					// Read errors from foreign or cut-off packets are caught, so one bad datagram
					// does not stop the listener.
					Heard(packet);
				}
				catch (Exception) {
					// not one of ours
				}
			}
		}

		private void Heard(byte[] packet) {
			BinaryReader r = new BinaryReader(new MemoryStream(packet));
			if (r.ReadString() != Magic) {
				return;
			}
			byte kind = r.ReadByte();
			string roomId = r.ReadString();
			if (kind == GonePacket) {
				lock (gate) {
					heardRooms.Remove(roomId);
				}
				return;
			}
			LobbyInfo room = new LobbyInfo();
			room.RoomId = roomId;
			room.GameSetting = r.ReadString();
			room.RoomName = r.ReadString();
			room.IPAddress = r.ReadString();
			room.Port = r.ReadInt32();
			room.MaxPlayer = r.ReadInt32();
			room.ConnectedPlayer = r.ReadInt32();
			room.CustomProperties = ReadProperties(r);
			lock (gate) {
				// Replaces any older entry for the id and refreshes its time.
				heardRooms[roomId] = new KeyValuePair<LobbyInfo, DateTime>(room, DateTime.UtcNow);
			}
		}

		// Helpers ====================================================================================

		private void Raise(Func<Action> which) {
			// which is called when the queue is drained, so the handler used is whatever is
			// subscribed on that frame, and an event with no handler raises nothing.
			events.Enqueue(() => {
				Action handler = which();
				if (handler != null) {
					handler();
				}
			});
		}

		private static IPAddress LanAddress() {
			return LanAddress(Address);
		}

		// Only this machine: anything else is refused and 127.0.0.1 used instead.
		private static IPAddress LanAddress(string address) {
			IPAddress ip;
			if (address == "localhost") {
				return IPAddress.Loopback;
			}
			if (IPAddress.TryParse(address, out ip) && IPAddress.IsLoopback(ip)) {
				return ip;
			}
			Debug.LogError("LanLobby: '" + address + "' is not on this machine; using 127.0.0.1.");
			return IPAddress.Loopback;
		}

		/// <summary>
		/// Layout: Magic, the kind byte, the room id, then the body; BinaryWriter prefixes each
		/// string with its length, which is how Heard reads them back.
		/// </summary>
		private static byte[] Packet(byte kind, string roomId, Action<BinaryWriter> body) {
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(Magic);
			w.Write(kind);
			w.Write(roomId);
			body(w);
			w.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Each value gets a type tag: 0 null, 1 int, 2 bool, 3 float, 4 anything else as its
		/// ToString text; for example, a long 7 arrives as the string "7".
		/// </summary>
		private static void WriteProperties(BinaryWriter w, Hashtable properties) {
			w.Write(properties.Count);
			foreach (DictionaryEntry e in properties) {
				w.Write(e.Key.ToString());
				object v = e.Value;
				if (v == null) {
					w.Write((byte)0);
				}
				else if (v is int) {
					w.Write((byte)1);
					w.Write((int)v);
				}
				else if (v is bool) {
					w.Write((byte)2);
					w.Write((bool)v);
				}
				else if (v is float) {
					w.Write((byte)3);
					w.Write((float)v);
				}
				else {
					w.Write((byte)4);
					w.Write(v.ToString());
				}
			}
		}

		private static Hashtable ReadProperties(BinaryReader r) {
			Hashtable properties = new Hashtable();
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++) {
				string key = r.ReadString();
				switch (r.ReadByte()) {
					case 0:
						properties[key] = null;
						break;
					case 1:
						properties[key] = r.ReadInt32();
						break;
					case 2:
						properties[key] = r.ReadBoolean();
						break;
					case 3:
						properties[key] = r.ReadSingle();
						break;
					// Any other tag is read as text, matching tag 4.
					default:
						properties[key] = r.ReadString();
						break;
				}
			}
			return properties;
		}
	}
}
