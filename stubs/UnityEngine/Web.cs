// Stand-in for Unity's WWW, Caching, AssetBundle and Ping. WWW does real HTTP through
// HttpClient (which honours the standard http_proxy/https_proxy settings) on a background
// thread; what it gets is reported on a frame (isDone turns true during Engine.Step), so a
// coroutine can yield it; while one is in flight a frame waits for it up to the frame's own
// length of real time, so game time (and the game's own time-outs) never runs ahead of the
// network. LoadFromCacheOrDownload keeps each (url, version) in a cache folder
// under Engine.DataPath ("WWWCache"); the crc is not checked. An asset bundle is the stand-in's
// own plain format: a JSON object whose properties are the named assets, e.g.
//     {"ListOfObjectsName.asset": {"$type": "StringHolder", "contentName": ["Court"]},
//      "Court": {"prefab": "Prefabs/Court"}, "Logo": {}}
// A ScriptableObject asset is read like a Resources .json (its "$type" and fields); a GameObject
// is the prefab the host registered under "prefab" (or the asset's name); any other type is a
// blank placeholder named after the asset. Ping pings the host named by the setting
// JUMPSMASH_PING_HOST (default 127.0.0.1, loopback only) whatever address the game names, so nothing
// leaves this machine; like WWW's, a frame waits for its answer up to the frame's own length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The background work of WWW and Ping, handed over to the game on a frame.
    internal static class Pending
    {
        private static readonly List<Action<bool>> waiting = new List<Action<bool>>();
        private static readonly object gate = new object();

        static Pending()
        {
            Engine.Ticking += () => Poll(false);
            Engine.Resetting += () => Poll(true);
        }

        private static void Poll(bool reset)
        {
            List<Action<bool>> all;
            lock (gate)
            {
                all = waiting.ToList();
                waiting.Clear();
            }
            foreach (Action<bool> item in all) item(reset);
        }

        /// <summary>Runs the item on the next frame (false) or reset (true); it keeps itself on to wait longer.</summary>
        internal static void Keep(Action<bool> item)
        {
            lock (gate) waiting.Add(item);
        }
    }

    public sealed class WWW : IPending, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task<byte[]> download;
        private string cacheFile;
        private byte[] data;
        private AssetBundle bundle;
        private bool bundleRead;
        private bool disposed;

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Start(() => Fetch(url));
        }

        private WWW(string url, string cacheFile)
        {
            this.url = url;
            this.cacheFile = cacheFile;
            if (File.Exists(cacheFile)) Start(() => Task.FromResult(File.ReadAllBytes(cacheFile)));
            else Start(() => Fetch(url).ContinueWith(t => Store(t.Result)));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Caching.FileFor(url, version));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return LoadFromCacheOrDownload(url, version);
        }

        private void Start(Func<Task<byte[]>> work)
        {
            download = Task.Run(work);
            Pending.Keep(Poll);
        }

        private void Poll(bool reset)
        {
            if (disposed) return;
            if (reset)
            {
                Dispose();
                return;
            }
            if (!SpinWait.SpinUntil(() => download.IsCompleted, (int)(Engine.FrameTime * 1000f) + 1))
            {
                Pending.Keep(Poll);
                return;
            }
            if (download.IsCompletedSuccessfully) data = download.Result;
            else error = Describe(download.Exception);
            isDone = true;
        }

        private async Task<byte[]> Fetch(string address)
        {
            using (HttpResponseMessage response = await client.GetAsync(address, cancel.Token))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return await response.Content.ReadAsByteArrayAsync(cancel.Token);
            }
        }

        private byte[] Store(byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
            File.WriteAllBytes(cacheFile, bytes);
            return bytes;
        }

        private static string Describe(Exception e)
        {
            while (e is AggregateException && e.InnerException != null) e = e.InnerException;
            return e.Message;
        }

        bool IPending.Done
        {
            get { return isDone || disposed; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public byte[] bytes
        {
            get { return data ?? new byte[0]; }
        }

        public string text
        {
            get { return data == null ? "" : Encoding.UTF8.GetString(data); }
        }

        /// <summary>The downloaded data read as the stand-in's bundle format; null when it is not one.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleRead && data != null)
                {
                    bundleRead = true;
                    Uri uri;
                    string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : url;
                    bundle = AssetBundle.Read(data, Path.GetFileNameWithoutExtension(path));
                }
                return bundle;
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            cancel.Cancel();
        }
    }

    public static class Caching
    {
        private static string Folder
        {
            get { return Path.Combine(Engine.DataPath, "WWWCache"); }
        }

        internal static string FileFor(string url, int version)
        {
            string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return Path.Combine(Folder, hash + "_" + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return url != null && File.Exists(FileFor(url, version));
        }

        public static bool CleanCache()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            return true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public sealed class AssetBundle : Object
    {
        private readonly Dictionary<string, string> assets = new Dictionary<string, string>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private bool unloaded;

        internal static AssetBundle Read(byte[] data, string name)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(data))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object) return null;
                    AssetBundle bundle = new AssetBundle { name = name };
                    foreach (JsonProperty p in document.RootElement.EnumerateObject()) bundle.assets[p.Name] = p.Value.GetRawText();
                    return bundle;
                }
            }
            catch (JsonException)
            {
                Debug.LogError("The AssetBundle '" + name + "' can't be loaded: its data is not a bundle.");
                return null;
            }
        }

        /// <summary>The named asset of that type, loaded at once (the request is already done).</summary>
        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            return new AssetBundleRequest { asset = Load(name, type), isDone = true, progress = 1f };
        }

        private Object Load(string name, Type type)
        {
            string json;
            if (unloaded || name == null || !assets.TryGetValue(name, out json)) return null;
            string key = type.FullName + "|" + name;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null) return found;
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement root = document.RootElement;
                if (type == typeof(GameObject))
                {
                    JsonElement prefab = default(JsonElement);
                    bool named = root.ValueKind == JsonValueKind.Object && root.TryGetProperty("prefab", out prefab);
                    found = Engine.LoadPrefab(named ? prefab.GetString() : name);
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(type) || (type == typeof(Object) && root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out _)))
                {
                    found = root.ValueKind == JsonValueKind.Object ? Resources.ReadScriptable(root, type, name) : null;
                }
                else if (!type.IsAbstract && type != typeof(Object) && typeof(Object).IsAssignableFrom(type))
                {
                    found = (Object)Activator.CreateInstance(type, true);
                    found.name = name;
                    if (root.ValueKind == JsonValueKind.Object) Serialization.Populate(found, root);
                }
            }
            if (found != null && !(found is GameObject)) loaded[key] = found;
            return found;
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects the assets it gave are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded.Values) asset.destroyed = true;
            }
            loaded.Clear();
        }
    }

    public sealed class Ping
    {
        private bool answered;

        public Ping(string address)
        {
            System.Net.IPAddress host = NetWire.Loopback(NetWire.Setting("JUMPSMASH_PING_HOST", "127.0.0.1"));
            Task<bool> send = Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        return ping.Send(host, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            });
            Pending.Keep(Poll(send));
        }

        private Action<bool> Poll(Task<bool> send)
        {
            return reset =>
            {
                if (reset) return;
                if (!SpinWait.SpinUntil(() => send.IsCompleted, (int)(Engine.FrameTime * 1000f) + 1)) Pending.Keep(Poll(send));
                else answered = send.Result;
            };
        }

        /// <summary>True once the address has answered; an unanswered ping never becomes done.</summary>
        public bool isDone
        {
            get { return answered; }
        }
    }
}
