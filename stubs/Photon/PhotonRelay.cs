// Stand-in for the Photon Cloud: a plain relay of rooms and RPCs, a TCP server on 127.0.0.1
// (PhotonRelay.Address:Port, settings JUMPSMASH_PHOTON_ADDRESS and JUMPSMASH_PHOTON_PORT, default
// 127.0.0.1:5055). The first client that finds none running starts it in its own process; others,
// in this process or another, connect to it. Clients meet in a lobby per region host name, app id
// and game version; rooms hold actors 1, 2, ... (the lowest is the master client) and buffered RPCs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonRelay
{
    /// <summary>Where the relay listens and clients connect (only loopback addresses are used).</summary>
    public static string Address = NetWire.Setting("JUMPSMASH_PHOTON_ADDRESS", "127.0.0.1");
    public static int Port = NetWire.Setting("JUMPSMASH_PHOTON_PORT", 5055);

    private sealed class Peer
    {
        public NetLink link;
        public string lobby;
        public RelayRoom room;
        public int actor;
    }

    private sealed class RelayRoom
    {
        public string lobby;
        public string name;
        public int maxPlayers;
        public bool open;
        public bool visible;
        public Hashtable properties;
        public string[] lobbyProperties;
        public int master;
        public int nextActor = 1;
        public readonly List<Peer> members = new List<Peer>();
        public readonly List<KeyValuePair<int, byte[]>> buffered = new List<KeyValuePair<int, byte[]>>();
    }

    private static readonly object gate = new object();
    private static readonly List<Peer> peers = new List<Peer>();
    private static readonly Dictionary<string, Dictionary<string, RelayRoom>> lobbies = new Dictionary<string, Dictionary<string, RelayRoom>>();
    private static TcpListener listener;

    /// <summary>True when the relay runs in this process.</summary>
    public static bool IsRunning
    {
        get { lock (gate) return listener != null; }
    }

    /// <summary>Starts the relay in this process; false when the port is taken (by a relay elsewhere, say).</summary>
    public static bool Start()
    {
        lock (gate)
        {
            if (listener != null) return true;
            TcpListener l = new TcpListener(NetWire.Loopback(Address), Port);
            try
            {
                l.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            listener = l;
            Thread accept = new Thread(() => Accept(l));
            accept.IsBackground = true;
            accept.Name = "Photon relay";
            accept.Start();
            return true;
        }
    }

    public static void Stop()
    {
        lock (gate)
        {
            if (listener != null) listener.Stop();
            listener = null;
            foreach (Peer p in peers.ToList())
            {
                p.room = null;
                p.link.Close();
            }
            peers.Clear();
            lobbies.Clear();
        }
    }

    private static void Accept(TcpListener l)
    {
        while (true)
        {
            TcpClient c;
            try
            {
                c = l.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            Peer p = new Peer { link = new NetLink(c) };
            lock (gate) peers.Add(p);
            p.link.StartReading(frame => Handle(p, frame), () => Closed(p));
        }
    }

    private static void Handle(Peer p, byte[] frame)
    {
        lock (gate)
        {
            BinaryReader r = NetWire.Reader(frame);
            byte op = r.ReadByte();
            switch (op)
            {
                case PhotonOp.Hello:
                    p.lobby = r.ReadString();
                    // Any lobby string is welcomed at once with no check of the app id or game
                    // version, which here only keep lobbies apart. The Photon Cloud refuses a
                    // connection with an unknown app id.
                    p.link.Send(NetWire.Build(w => w.Write(PhotonOp.Welcome)));
                    p.link.Send(ListFrame(p.lobby));
                    break;
                case PhotonOp.Create:
                {
                    string name = (string)NetWire.ReadValue(r);
                    bool visible = r.ReadBoolean(), open = r.ReadBoolean();
                    int max = r.ReadInt32();
                    Hashtable props = NetWire.ReadValue(r) as Hashtable ?? new Hashtable();
                    string[] lobbyProps = NetWire.ReadValue(r) as string[] ?? new string[0];
                    Create(p, name, visible, open, max, props, lobbyProps);
                    break;
                }
                case PhotonOp.Join:
                {
                    string name = r.ReadString();
                    bool create = r.ReadBoolean();
                    RelayRoom room = Find(p.lobby, name);
                    if (room == null && create) Create(p, name, true, true, 0, new Hashtable(), new string[0]);
                    else if (room == null) Fail(p, PhotonOp.JoinFailed, "Game does not exist");
                    else if (p.room != null) Fail(p, PhotonOp.JoinFailed, "Already in a room");
                    else if (!room.open) Fail(p, PhotonOp.JoinFailed, "Game closed");
                    else if (room.maxPlayers > 0 && room.members.Count >= room.maxPlayers) Fail(p, PhotonOp.JoinFailed, "Game full");
                    else Enter(p, room, false);
                    break;
                }
                case PhotonOp.Leave:
                    Leave(p, true);
                    break;
                case PhotonOp.SetRoom:
                    if (p.room != null)
                    {
                        p.room.open = r.ReadBoolean();
                        p.room.visible = r.ReadBoolean();
                        RelayRoom room = p.room;
                        byte[] state = NetWire.Build(w => { w.Write(PhotonOp.RoomState); w.Write(room.open); w.Write(room.visible); });
                        foreach (Peer m in room.members) if (m != p) m.link.Send(state);
                        SendList(p.lobby);
                    }
                    break;
                case PhotonOp.Rpc:
                    if (p.room != null)
                    {
                        bool toMaster = r.ReadBoolean(), buffered = r.ReadBoolean();
                        byte[] rest = r.ReadBytes(frame.Length - (int)r.BaseStream.Position);
                        int sender = p.actor;
                        byte[] forward = NetWire.Build(w => { w.Write(PhotonOp.RpcIn); w.Write(sender); w.Write(rest); });
                        foreach (Peer m in p.room.members)
                        {
                            if (m != p && (!toMaster || m.actor == p.room.master)) m.link.Send(forward);
                        }
                        if (buffered) p.room.buffered.Add(new KeyValuePair<int, byte[]>(sender, forward));
                    }
                    break;
                case PhotonOp.Ping:
                {
                    long stamp = r.ReadInt64();
                    p.link.Send(NetWire.Build(w => { w.Write(PhotonOp.Pong); w.Write(stamp); }));
                    break;
                }
            }
        }
    }

    private static void Closed(Peer p)
    {
        lock (gate)
        {
            Leave(p, false);
            peers.Remove(p);
        }
    }

    private static RelayRoom Find(string lobby, string name)
    {
        Dictionary<string, RelayRoom> rooms;
        RelayRoom room;
        if (lobby == null || name == null || !lobbies.TryGetValue(lobby, out rooms)) return null;
        return rooms.TryGetValue(name, out room) ? room : null;
    }

    private static void Fail(Peer p, byte op, string message)
    {
        p.link.Send(NetWire.Build(w => { w.Write(op); w.Write(message); }));
    }

    private static void Create(Peer p, string name, bool visible, bool open, int max, Hashtable props, string[] lobbyProps)
    {
        if (p.lobby == null || p.room != null)
        {
            Fail(p, PhotonOp.CreateFailed, "Not ready to create a room");
            return;
        }
        if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString();
        if (Find(p.lobby, name) != null)
        {
            Fail(p, PhotonOp.CreateFailed, "A game with the specified id already exist.");
            return;
        }
        Dictionary<string, RelayRoom> rooms;
        if (!lobbies.TryGetValue(p.lobby, out rooms)) lobbies[p.lobby] = rooms = new Dictionary<string, RelayRoom>();
        RelayRoom room = new RelayRoom
        {
            lobby = p.lobby, name = name, visible = visible, open = open, maxPlayers = max,
            properties = props, lobbyProperties = lobbyProps
        };
        rooms[name] = room;
        Enter(p, room, true);
    }

    private static void Enter(Peer p, RelayRoom room, bool created)
    {
        p.actor = room.nextActor++;
        p.room = room;
        room.members.Add(p);
        if (room.members.Count == 1) room.master = p.actor;
        int[] actors = room.members.Select(m => m.actor).ToArray();
        p.link.Send(NetWire.Build(w =>
        {
            w.Write(PhotonOp.Joined);
            w.Write(created);
            w.Write(room.name);
            w.Write(p.actor);
            w.Write(room.master);
            w.Write(room.maxPlayers);
            w.Write(room.open);
            w.Write(room.visible);
            NetWire.WriteValue(w, room.properties);
            NetWire.WriteValue(w, actors);
        }));
        byte[] joined = NetWire.Build(w => { w.Write(PhotonOp.PlayerJoined); w.Write(p.actor); });
        foreach (Peer m in room.members) if (m != p) m.link.Send(joined);
        foreach (KeyValuePair<int, byte[]> b in room.buffered) p.link.Send(b.Value);
        SendList(room.lobby);
    }

    private static void Leave(Peer p, bool reply)
    {
        RelayRoom room = p.room;
        if (room == null) return;
        room.members.Remove(p);
        // A leaver's buffered RPCs are always dropped. This matches PUN's default cleanup-on-leave
        // room option, but no option here keeps them.
        room.buffered.RemoveAll(b => b.Key == p.actor);
        p.room = null;
        if (reply) p.link.Send(NetWire.Build(w => w.Write(PhotonOp.Left)));
        if (room.members.Count == 0)
        {
            lobbies[room.lobby].Remove(room.name);
        }
        else
        {
            byte[] left = NetWire.Build(w => { w.Write(PhotonOp.PlayerLeft); w.Write(p.actor); });
            foreach (Peer m in room.members) m.link.Send(left);
            if (room.master == p.actor)
            {
                room.master = room.members.Min(m => m.actor);
                byte[] master = NetWire.Build(w => { w.Write(PhotonOp.Master); w.Write(room.master); });
                foreach (Peer m in room.members) m.link.Send(master);
            }
        }
        SendList(room.lobby);
    }

    private static void SendList(string lobby)
    {
        byte[] list = ListFrame(lobby);
        foreach (Peer p in peers) if (p.lobby == lobby) p.link.Send(list);
    }

    // Visible rooms, with only the properties the creator listed for the lobby.
    private static byte[] ListFrame(string lobby)
    {
        Dictionary<string, RelayRoom> rooms;
        List<RelayRoom> listed = lobbies.TryGetValue(lobby, out rooms) ? rooms.Values.Where(x => x.visible).ToList() : new List<RelayRoom>();
        return NetWire.Build(w =>
        {
            w.Write(PhotonOp.RoomList);
            w.Write(listed.Count);
            foreach (RelayRoom room in listed)
            {
                Hashtable shown = new Hashtable();
                foreach (KeyValuePair<object, object> e in room.properties)
                {
                    if (e.Key is string && room.lobbyProperties.Contains((string)e.Key)) shown[e.Key] = e.Value;
                }
                w.Write(room.name);
                w.Write(room.members.Count);
                w.Write(room.maxPlayers);
                w.Write(room.open);
                NetWire.WriteValue(w, shown);
            }
        });
    }
}

/// <summary>The relay's message codes (client to relay, then relay to client).</summary>
internal static class PhotonOp
{
    internal const byte Hello = 1, Create = 2, Join = 3, Leave = 4, SetRoom = 5, Rpc = 6, Ping = 7;
    internal const byte Welcome = 20, RoomList = 21, Joined = 22, CreateFailed = 23, JoinFailed = 24,
        PlayerJoined = 25, PlayerLeft = 26, Master = 27, RoomState = 28, RpcIn = 29, Left = 30, Pong = 31;
}
