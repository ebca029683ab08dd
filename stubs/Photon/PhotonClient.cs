// Part of the PUN stand-in: one side's connection to the relay (PhotonRelay) behind the static
// PhotonNetwork calls. Frames are read on a background thread and acted on at the engine's frame,
// where the PUN callbacks go to the side's running MonoBehaviours and RPCs to its PhotonViews.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;
using Debug = UnityEngine.Debug;

internal sealed class PhotonClient
{
    private const int PendingFrames = 600;

    private readonly NetworkScope scope;
    private readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
    private readonly List<PendingRpc> pending = new List<PendingRpc>();
    private NetLink link;
    private Timer pinger;
    private int generation;
    private bool welcomed;
    private RoomInfo[] roomList = new RoomInfo[0];
    private PhotonPlayer localPlayer = new PhotonPlayer(-1);
    private int masterId = -1;
    internal Room room;
    internal volatile int ping;

    internal PhotonClient(NetworkScope scope)
    {
        this.scope = scope;
    }

    internal bool IsMasterClient
    {
        get { return room != null && masterId == localPlayer.ID; }
    }

    internal PhotonPlayer LocalPlayer
    {
        get { return localPlayer; }
    }

    internal PhotonPlayer[] PlayerList()
    {
        return players.Values.ToArray();
    }

    internal RoomInfo[] RoomList()
    {
        return roomList.ToArray();
    }

    // ---- Operations ----

    internal bool Connect(string server, string appID, string gameVersion)
    {
        if (link != null)
        {
            Debug.LogWarning("ConnectToMaster() failed: the client is already connected.");
            return false;
        }
        // The server argument only becomes part of the lobby key. The connection always goes to
        // the relay's loopback address, unlike PUN, which connects to the master server address it
        // is given.
        IPAddress address = NetWire.Loopback(PhotonRelay.Address);
        NetLink l = NetLink.Connect(address, PhotonRelay.Port);
        if (l == null)
        {
            // When no relay answers, this client starts one in its own process and tries once
            // more. PUN itself never hosts a server.
            PhotonRelay.Start();
            l = NetLink.Connect(address, PhotonRelay.Port);
        }
        if (l == null)
        {
            scope.Post(() => scope.SendToAll("OnFailedToConnectToPhoton", null));
            return false;
        }
        int gen = ++generation;
        link = l;
        welcomed = false;
        string lobby = (server ?? string.Empty).ToLowerInvariant() + "|" + appID + "|" + gameVersion;
        l.StartReading(frame =>
        {
            if (frame.Length == 9 && frame[0] == PhotonOp.Pong)
            {
                long sent = BitConverter.ToInt64(frame, 1);
                ping = (int)((Stopwatch.GetTimestamp() - sent) * 1000 / Stopwatch.Frequency);
                return;
            }
            scope.Post(() => { if (gen == generation) Receive(frame); });
        }, () => scope.Post(() => { if (gen == generation) Lost(); }));
        l.Send(NetWire.Build(w => { w.Write(PhotonOp.Hello); w.Write(lobby); }));
        pinger = new Timer(_ => l.Send(NetWire.Build(w => { w.Write(PhotonOp.Ping); w.Write(Stopwatch.GetTimestamp()); })), null, 0, 1000);
        return true;
    }

    internal void Disconnect()
    {
        if (link == null) return;
        Close();
        scope.Post(() => scope.SendToAll("OnDisconnectedFromPhoton", null));
    }

    internal bool CreateRoom(string name, bool visible, bool open, int maxPlayers, Hashtable properties, string[] lobbyProperties)
    {
        if (!Ready("CreateRoom")) return false;
        link.Send(NetWire.Build(w =>
        {
            w.Write(PhotonOp.Create);
            NetWire.WriteValue(w, name);
            w.Write(visible);
            w.Write(open);
            w.Write(maxPlayers);
            NetWire.WriteValue(w, properties ?? new Hashtable());
            NetWire.WriteValue(w, lobbyProperties ?? new string[0]);
        }));
        return true;
    }

    internal bool JoinRoom(string name, bool createIfNotExists)
    {
        if (!Ready("JoinRoom")) return false;
        link.Send(NetWire.Build(w => { w.Write(PhotonOp.Join); w.Write(name ?? string.Empty); w.Write(createIfNotExists); }));
        return true;
    }

    internal bool LeaveRoom()
    {
        if (room == null || link == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
            return false;
        }
        link.Send(NetWire.Build(w => w.Write(PhotonOp.Leave)));
        return true;
    }

    internal void SetRoom(bool open, bool visible)
    {
        if (link != null) link.Send(NetWire.Build(w => { w.Write(PhotonOp.SetRoom); w.Write(open); w.Write(visible); }));
    }

    private bool Ready(string operation)
    {
        if (link != null && welcomed && room == null) return true;
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
        return false;
    }

    internal void Rpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (room == null || link == null)
        {
            Debug.LogError("PhotonView with ID " + view.viewID + ": RPC '" + method + "' called while not in a room.");
            return;
        }
        bool toMaster = target == PhotonTargets.MasterClient;
        bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered;
        bool local = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (toMaster && IsMasterClient);
        int viewID = view.viewID;
        byte[] frame = NetWire.Build(w =>
        {
            w.Write(PhotonOp.Rpc);
            w.Write(toMaster);
            w.Write(buffered);
            w.Write(viewID);
            w.Write(method);
            NetWire.WriteValues(w, args);
        });
        if (!(toMaster && IsMasterClient)) link.Send(frame);
        if (local && !NetworkScope.InvokeRpc(view.gameObject, method, args)) MissingMethod(method, view);
    }

    // ---- Received, on the engine's frame ----

    private void Receive(byte[] frame)
    {
        BinaryReader r = NetWire.Reader(frame);
        byte op = r.ReadByte();
        switch (op)
        {
            case PhotonOp.Welcome:
                welcomed = true;
                scope.SendToAll("OnConnectedToPhoton", null);
                scope.SendToAll("OnConnectedToMaster", null);
                break;
            case PhotonOp.RoomList:
            {
                RoomInfo[] list = new RoomInfo[r.ReadInt32()];
                for (int i = 0; i < list.Length; i++)
                {
                    RoomInfo info = new RoomInfo();
                    info.nameField = r.ReadString();
                    info.playerCountField = r.ReadInt32();
                    info.maxPlayersField = r.ReadInt32();
                    // The listed room's open flag is read past and not stored on the RoomInfo,
                    // unlike PUN, whose RoomInfo reports whether each listed room is open.
                    r.ReadBoolean();
                    info.customPropertiesField = (Hashtable)NetWire.ReadValue(r);
                    list[i] = info;
                }
                roomList = list;
                break;
            }
            case PhotonOp.Joined:
            {
                bool created = r.ReadBoolean();
                Room joined = new Room { client = this };
                joined.nameField = r.ReadString();
                int me = r.ReadInt32();
                masterId = r.ReadInt32();
                joined.maxPlayersField = r.ReadInt32();
                joined.openField = r.ReadBoolean();
                joined.visibleField = r.ReadBoolean();
                joined.customPropertiesField = (Hashtable)NetWire.ReadValue(r);
                players.Clear();
                foreach (int actor in (int[])NetWire.ReadValue(r)) players[actor] = new PhotonPlayer(actor);
                localPlayer = players[me];
                room = joined;
                room.playerCountField = players.Count;
                if (created) scope.SendToAll("OnCreatedRoom", null);
                scope.SendToAll("OnJoinedRoom", null);
                break;
            }
            case PhotonOp.CreateFailed:
                Debug.LogWarning("CreateRoom failed: " + r.ReadString());
                scope.SendToAll("OnPhotonCreateRoomFailed", null);
                break;
            case PhotonOp.JoinFailed:
                Debug.LogWarning("JoinRoom failed: " + r.ReadString());
                scope.SendToAll("OnPhotonJoinRoomFailed", null);
                break;
            case PhotonOp.PlayerJoined:
            {
                PhotonPlayer p = new PhotonPlayer(r.ReadInt32());
                players[p.ID] = p;
                if (room != null) room.playerCountField = players.Count;
                scope.SendToAll("OnPhotonPlayerConnected", p);
                break;
            }
            case PhotonOp.PlayerLeft:
            {
                int actor = r.ReadInt32();
                PhotonPlayer p;
                if (!players.TryGetValue(actor, out p)) p = new PhotonPlayer(actor);
                players.Remove(actor);
                if (room != null) room.playerCountField = players.Count;
                scope.SendToAll("OnPhotonPlayerDisconnected", p);
                break;
            }
            case PhotonOp.Master:
            {
                masterId = r.ReadInt32();
                PhotonPlayer p;
                if (!players.TryGetValue(masterId, out p)) p = new PhotonPlayer(masterId);
                scope.SendToAll("OnMasterClientSwitched", p);
                break;
            }
            case PhotonOp.RoomState:
                if (room != null)
                {
                    room.openField = r.ReadBoolean();
                    room.visibleField = r.ReadBoolean();
                }
                break;
            case PhotonOp.RpcIn:
            {
                // The sender's actor number is read past and never reaches the called method. So
                // no PhotonMessageInfo carrying the sender comes along, as PUN gives to RPC
                // methods that ask for one.
                r.ReadInt32();
                int viewID = r.ReadInt32();
                string method = r.ReadString();
                object[] args = NetWire.ReadValues(r);
                if (!TryDeliver(viewID, method, args))
                {
                    pending.Add(new PendingRpc { viewKey = viewID, method = method, args = args, frame = Time.frameCount });
                }
                break;
            }
            case PhotonOp.Left:
                LeftRoom();
                scope.SendToAll("OnLeftRoom", null);
                break;
        }
    }

    private void Lost()
    {
        bool was = welcomed;
        Close();
        if (!was)
        {
            scope.SendToAll("OnFailedToConnectToPhoton", null);
            return;
        }
        scope.SendToAll("OnConnectionFail", null);
        scope.SendToAll("OnDisconnectedFromPhoton", null);
    }

    private void LeftRoom()
    {
        room = null;
        players.Clear();
        pending.Clear();
        masterId = -1;
        localPlayer = new PhotonPlayer(-1);
    }

    private void Close()
    {
        generation++;
        if (pinger != null) pinger.Dispose();
        pinger = null;
        if (link != null) link.Close();
        link = null;
        welcomed = false;
        roomList = new RoomInfo[0];
        LeftRoom();
    }

    internal void Shutdown()
    {
        Close();
    }

    private bool TryDeliver(int viewID, string method, object[] args)
    {
        PhotonView view = scope.Views<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
        if (view == null) return false;
        if (!NetworkScope.InvokeRpc(view.gameObject, method, args)) MissingMethod(method, view);
        return true;
    }

    internal void RetryPending()
    {
        foreach (PendingRpc p in pending.ToList())
        {
            if (TryDeliver((int)p.viewKey, p.method, p.args))
            {
                pending.Remove(p);
            }
            else if (Time.frameCount - p.frame > PendingFrames)
            {
                pending.Remove(p);
                Debug.LogWarning("Received RPC \"" + p.method + "\" for viewID " + p.viewKey + " but this PhotonView does not exist!");
            }
        }
    }

    private static void MissingMethod(string method, PhotonView view)
    {
        Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + method + "\" marked with the [RPC] attribute!");
    }
}
