// Stand-in for Unity's legacy networking (Network, NetworkView, [RPC], NetworkPlayer, RPCMode,
// NetworkConnectionError, NetworkDisconnection): a server and its clients over TCP, only on
// 127.0.0.1 (NetworkScope.Address); RPCs call the [RPC] method by name on the GameObject of the
// same name on the other side(s). Messages (OnServerInitialized, OnPlayerConnected,
// OnPlayerDisconnected, OnConnectedToServer, OnDisconnectedFromServer, OnFailedToConnect) go to
// every running MonoBehaviour on the engine's frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    public enum RPCMode
    {
        Server,
        Others,
        OthersBuffered,
        All,
        AllBuffered
    }

    public enum NetworkConnectionError
    {
        NoError,
        CreateSocketOrThreadFailure,
        AlreadyConnectedToAnotherServer,
        ConnectionFailed,
        TooManyConnectedPlayers
    }

    public enum NetworkDisconnection
    {
        LostConnection,
        Disconnected
    }

    /// <summary>Marks a method that NetworkView.RPC (and PhotonView.RPC) may call.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPCAttribute : Attribute
    {
    }

    /// <summary>A peer of the session: 0 is the server, clients count up from 1; -1 is "not connected".</summary>
    public struct NetworkPlayer : IEquatable<NetworkPlayer>
    {
        internal readonly int index;

        internal NetworkPlayer(int index)
        {
            this.index = index;
        }

        public bool Equals(NetworkPlayer other)
        {
            return index == other.index;
        }

        public override bool Equals(object obj)
        {
            return obj is NetworkPlayer && Equals((NetworkPlayer)obj);
        }

        public override int GetHashCode()
        {
            return index;
        }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b)
        {
            return a.index == b.index;
        }

        public static bool operator !=(NetworkPlayer a, NetworkPlayer b)
        {
            return a.index != b.index;
        }

        public override string ToString()
        {
            return index.ToString();
        }
    }

    public static class Network
    {
        private static LegacyPeer Peer
        {
            get { return NetworkScope.Current.Legacy; }
        }

        public static int maxConnections
        {
            get { return Peer.maxConnections; }
            set { Peer.maxConnections = value; }
        }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(Peer.index); }
        }

        public static NetworkPlayer[] connections
        {
            get { return Peer.Connections(); }
        }

        public static bool isServer
        {
            get { return Peer.IsServer; }
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            // useNat is ignored in this stub; Unity's legacy networking used it to turn on NAT
            // punchthrough.
            return Peer.InitializeServer(connections, listenPort);
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Peer.Connect(IP, remotePort);
        }

        public static void Disconnect()
        {
            Peer.Disconnect();
        }
    }

    public sealed class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            NetworkScope.Of(this).Legacy.Send(this, name, mode, args ?? new object[0]);
        }
    }

    /// <summary>One side's legacy networking: a server with its clients, or a client of one.</summary>
    internal sealed class LegacyPeer
    {
        private enum State { None, Server, Connecting, Client }

        private const byte Hello = 1, Welcome = 2, Refused = 3, Bye = 4, Rpc = 5;
        private const int PendingFrames = 600;

        private readonly NetworkScope scope;
        private readonly Dictionary<NetLink, int> clients = new Dictionary<NetLink, int>();
        private readonly List<byte[]> buffered = new List<byte[]>();
        private readonly List<PendingRpc> pending = new List<PendingRpc>();
        private State state;
        private TcpListener listener;
        private NetLink server;
        private bool byeReceived;
        private int nextPlayer;
        private int generation;
        internal int index = -1;
        internal int maxConnections;

        internal LegacyPeer(NetworkScope scope)
        {
            this.scope = scope;
        }

        internal bool IsServer
        {
            get { return state == State.Server; }
        }

        internal NetworkPlayer[] Connections()
        {
            if (state == State.Server) return clients.Values.OrderBy(i => i).Select(i => new NetworkPlayer(i)).ToArray();
            if (state == State.Client) return new[] { new NetworkPlayer(0) };
            return new NetworkPlayer[0];
        }

        // ---- Server ----

        internal NetworkConnectionError InitializeServer(int connections, int port)
        {
            if (state != State.None)
            {
                Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            }
            // The listener binds only the loopback address from NetworkScope.Address, whereas
            // Unity's server accepts connections on the machine's network interfaces.
            TcpListener l = new TcpListener(NetWire.Loopback(NetworkScope.Address), port);
            try
            {
                l.Start();
            }
            catch (SocketException e)
            {
                Debug.LogError("Failed to initialize network interface on port " + port + ": " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            listener = l;
            state = State.Server;
            maxConnections = connections;
            index = 0;
            nextPlayer = 1;
            int gen = ++generation;
            Thread accept = new Thread(() => AcceptLoop(l, gen));
            accept.IsBackground = true;
            accept.Name = "Network accept";
            accept.Start();
            scope.Post(() =>
            {
                if (gen == generation) scope.SendToAll("OnServerInitialized", null);
            });
            return NetworkConnectionError.NoError;
        }

        private void AcceptLoop(TcpListener l, int gen)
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
                NetLink link = new NetLink(c);
                link.StartReading(
                    frame => scope.Post(() => { if (gen == generation) ServerFrame(link, frame); }),
                    () => scope.Post(() => { if (gen == generation) ServerLinkClosed(link); }));
            }
        }

        private void ServerFrame(NetLink link, byte[] frame)
        {
            BinaryReader r = NetWire.Reader(frame);
            byte op = r.ReadByte();
            if (op == Hello)
            {
                if (clients.Count >= maxConnections)
                {
                    link.Send(NetWire.Build(w => { w.Write(Refused); w.Write((int)NetworkConnectionError.TooManyConnectedPlayers); }));
                    link.Close();
                    return;
                }
                int player = nextPlayer++;
                clients[link] = player;
                link.Send(NetWire.Build(w => { w.Write(Welcome); w.Write(player); }));
                foreach (byte[] b in buffered) link.Send(b);
                scope.SendToAll("OnPlayerConnected", new NetworkPlayer(player));
            }
            else if (op == Bye)
            {
                link.Close();
            }
            else if (op == Rpc && clients.ContainsKey(link))
            {
                RPCMode mode = (RPCMode)r.ReadByte();
                string key = r.ReadString();
                string method = r.ReadString();
                object[] args = NetWire.ReadValues(r);
                if (mode != RPCMode.Server)
                {
                    byte[] forward = RpcFrame(key, method, args);
                    foreach (NetLink other in clients.Keys.ToList())
                    {
                        if (other != link) other.Send(forward);
                    }
                    if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) buffered.Add(forward);
                }
                Deliver(key, method, args);
            }
        }

        private void ServerLinkClosed(NetLink link)
        {
            int player;
            if (!clients.TryGetValue(link, out player)) return;
            clients.Remove(link);
            scope.SendToAll("OnPlayerDisconnected", new NetworkPlayer(player));
        }

        // ---- Client ----

        internal NetworkConnectionError Connect(string host, int port)
        {
            if (state != State.None)
            {
                Debug.LogError("Failed to connect: already connected or serving.");
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            }
            // The host string only decides empty versus not: any nonempty IP connects to the
            // loopback address, unlike Unity, which connects to the given host.
            NetLink link = string.IsNullOrEmpty(host) ? null : NetLink.Connect(NetWire.Loopback(NetworkScope.Address), port);
            if (link == null)
            {
                scope.Post(() => scope.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
                return NetworkConnectionError.ConnectionFailed;
            }
            int gen = ++generation;
            server = link;
            byeReceived = false;
            state = State.Connecting;
            link.StartReading(
                frame => scope.Post(() => { if (gen == generation) ClientFrame(frame); }),
                () => scope.Post(() => { if (gen == generation) ClientLinkClosed(); }));
            link.Send(NetWire.Build(w => w.Write(Hello)));
            return NetworkConnectionError.NoError;
        }

        private void ClientFrame(byte[] frame)
        {
            BinaryReader r = NetWire.Reader(frame);
            byte op = r.ReadByte();
            if (op == Welcome)
            {
                index = r.ReadInt32();
                state = State.Client;
                scope.SendToAll("OnConnectedToServer", null);
            }
            else if (op == Refused)
            {
                NetworkConnectionError error = (NetworkConnectionError)r.ReadInt32();
                generation++;
                server.Close();
                server = null;
                state = State.None;
                scope.SendToAll("OnFailedToConnect", error);
            }
            else if (op == Bye)
            {
                byeReceived = true;
            }
            else if (op == Rpc)
            {
                string key = r.ReadString();
                string method = r.ReadString();
                Deliver(key, method, NetWire.ReadValues(r));
            }
        }

        private void ClientLinkClosed()
        {
            State was = state;
            generation++;
            server = null;
            state = State.None;
            index = -1;
            pending.Clear();
            if (was == State.Connecting) scope.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
            else if (was == State.Client) scope.SendToAll("OnDisconnectedFromServer", byeReceived ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
        }

        // ---- Both ----

        internal void Disconnect()
        {
            State was = state;
            if (was == State.None) return;
            Close(true);
            if (was != State.Connecting)
            {
                scope.Post(() => scope.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
            }
        }

        /// <summary>Closes everything; with bye, tells the other side first.</summary>
        private void Close(bool bye)
        {
            byte[] byeFrame = NetWire.Build(w => w.Write(Bye));
            generation++;
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
            foreach (NetLink link in clients.Keys.ToList())
            {
                if (bye) link.Send(byeFrame);
                link.Close();
            }
            clients.Clear();
            buffered.Clear();
            if (server != null)
            {
                if (bye) server.Send(byeFrame);
                server.Close();
                server = null;
            }
            pending.Clear();
            state = State.None;
            index = -1;
        }

        internal void Shutdown()
        {
            Close(false);
        }

        internal void Send(NetworkView view, string method, RPCMode mode, object[] args)
        {
            if (state != State.Server && state != State.Client)
            {
                Debug.LogError("Can't send RPC function since no connection was started.");
                return;
            }
            // RPCs are routed by GameObject name, so every view whose object has that name
            // receives them, unlike Unity, which matches the receiving view by its NetworkViewID.
            string key = view.gameObject.name;
            bool buffer = mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered;
            if (state == State.Server)
            {
                if (mode != RPCMode.Server)
                {
                    byte[] frame = RpcFrame(key, method, args);
                    foreach (NetLink link in clients.Keys.ToList()) link.Send(frame);
                    if (buffer) buffered.Add(frame);
                }
            }
            else
            {
                byte[] frame = NetWire.Build(w =>
                {
                    w.Write(Rpc);
                    w.Write((byte)mode);
                    w.Write(key);
                    w.Write(method);
                    NetWire.WriteValues(w, args);
                });
                server.Send(frame);
            }
            bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && state == State.Server);
            if (local && !NetworkScope.InvokeRpc(view.gameObject, method, args)) MissingMethod(method, view.gameObject);
        }

        private static byte[] RpcFrame(string key, string method, object[] args)
        {
            return NetWire.Build(w =>
            {
                w.Write(Rpc);
                w.Write(key);
                w.Write(method);
                NetWire.WriteValues(w, args);
            });
        }

        private void Deliver(string key, string method, object[] args)
        {
            if (!TryDeliver(key, method, args))
            {
                pending.Add(new PendingRpc { viewKey = key, method = method, args = args, frame = Time.frameCount });
            }
        }

        private bool TryDeliver(string key, string method, object[] args)
        {
            List<NetworkView> views = scope.Views<NetworkView>().Where(v => v.gameObject.name == key).ToList();
            if (views.Count == 0) return false;
            foreach (NetworkView v in views)
            {
                if (!NetworkScope.InvokeRpc(v.gameObject, method, args)) MissingMethod(method, v.gameObject);
            }
            return true;
        }

        internal void RetryPending()
        {
            foreach (PendingRpc p in pending.ToList())
            {
                if (TryDeliver((string)p.viewKey, p.method, p.args))
                {
                    pending.Remove(p);
                }
                else if (Time.frameCount - p.frame > PendingFrames)
                {
                    pending.Remove(p);
                    Debug.LogError("Could't invoke RPC function '" + p.method + "' because the networkView '" + p.viewKey + "' doesn't exist");
                }
            }
        }

        private static void MissingMethod(string method, GameObject go)
        {
            Debug.LogError("RPC call failed because the function '" + method + "' does not exist in any script attached to'" + go.name + "'");
        }
    }
}
