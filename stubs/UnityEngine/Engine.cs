// The engine stand-in's own control surface (not a Unity API): the host and the tests use it
// to register scene and prefab builders, load the first scene and step frames. It plays
// Unity's player loop: Start, FixedUpdate, Update, Invoke and coroutines, the stand-ins'
// per-frame work (animations, tweens, audio), LateUpdate, OnGUI, end of frame, destroys,
// scene loads. Game time moves only with frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Builders registered by name run inside Build, which collects the components they add, fills
    /// their placeholders and only then wakes them, while prefab builds stay asleep; Step then runs
    /// one frame in a fixed order and applies due destroys and queued scene loads last, and Reset
    /// clears everything for the next test.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, int> sceneIndices = new Dictionary<string, int>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        private static List<Component> buildAdded;
        private static int assetDepth;

        /// <summary>Folder that Resources.Load reads (001_Assets/src/Assets/Resources).</summary>
        public static string ResourcesRoot = "";

        /// <summary>Application.persistentDataPath: where PlayerPrefs and caches are kept.</summary>
        public static string DataPath = Path.Combine(Path.GetTempPath(), "Jumpsmash");

        /// <summary>The stand-ins' per-frame work, run after coroutines and before LateUpdate.</summary>
        public static event Action Ticking;

        /// <summary>Called by Reset so each stand-in clears its own state.</summary>
        public static event Action Resetting;

        /// <summary>Raised after a scene is built and has had its Awake/OnEnable calls.</summary>
        public static event Action<string> SceneLoaded;

        /// <summary>Exceptions thrown by game code during frames, as Unity would log them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static bool BuildingAsset
        {
            get { return assetDepth > 0; }
        }

        // ---- Registration (host) ----

        public static void RegisterScene(string name, int index, Action build)
        {
            sceneBuilders[name] = build;
            sceneIndices[name] = index;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        internal static string SceneName(int index)
        {
            foreach (KeyValuePair<string, int> pair in sceneIndices)
            {
                if (pair.Value == index) return pair.Key;
            }
            return null;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab) && prefab != null) return prefab;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            assetDepth++;
            try
            {
                prefab = Build(() => build());
            }
            finally
            {
                assetDepth--;
            }
            prefab.name = path.Substring(path.LastIndexOf('/') + 1);
            prefabs[path] = prefab;
            return prefab;
        }

        // Runs a builder; fills the serialized-reference placeholders of the components it added.
        private static T Build<T>(Func<T> build)
        {
            List<Component> outer = buildAdded;
            buildAdded = new List<Component>();
            try
            {
                T result = build();
                foreach (Component c in buildAdded.ToList()) Placeholders.Fill(c);
                List<Component> added = buildAdded;
                buildAdded = outer;
                if (!BuildingAsset)
                {
                    foreach (Component c in added)
                    {
                        if (!c.destroyed && c.owner.activeInHierarchy) Wake(c);
                    }
                }
                return result;
            }
            finally
            {
                buildAdded = outer;
            }
        }

        // ---- Objects ----

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(go => !go.destroyed).ToList();
        }

        internal static void ComponentAdded(Component c)
        {
            c.addedFrame = Time.frameCount;
            if (buildAdded != null)
            {
                buildAdded.Add(c);
                return;
            }
            if (!c.owner.isAsset && c.owner.activeInHierarchy) Wake(c);
        }

        // After Instantiate: the copy's components wake like newly added ones.
        internal static void Activate(GameObject root)
        {
            foreach (Component c in Subtree(root).SelectMany(go => go.components).ToList())
            {
                ComponentAdded(c);
            }
        }

        private static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
            }
            return list;
        }

        private static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.enableSent && !c.destroyed && c.owner.activeInHierarchy)
            {
                c.enableSent = true;
                Messages.Call(c, "OnEnable");
            }
        }

        private static void Sleep(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                Messages.Call(c, "OnDisable");
            }
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null) Coroutines.Stop(m, co => true);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (GameObject g in Subtree(go))
            {
                if (nowActive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (!nowActive) Sleep(c);
                    else if (buildAdded == null || c.awoken) Wake(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || b.owner.isAsset || !b.awoken || !b.owner.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enableSent)
            {
                b.enableSent = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (component is Transform) go = component.owner;
            if (go != null)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToList()) EndComponent(c);
                }
                foreach (GameObject g in all) g.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (component != null)
            {
                EndComponent(component);
                component.owner.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void EndComponent(Component c)
        {
            if (c.destroyed) return;
            Sleep(c);
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null) Coroutines.CancelInvoke(m, null);
            if (c.awoken) Messages.Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // ---- Scenes ----

        internal static AsyncOperation RequestLoad(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = name;
            pendingLoads.Add(op);
            return op;
        }

        /// <summary>Loads a scene now: destroys what is not kept, builds the scene, wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad) DestroyNow(go);
            }
            int index;
            Application.loadedLevelName = name;
            Application.loadedLevel = sceneIndices.TryGetValue(name, out index) ? index : -1;
            Action build;
            if (sceneBuilders.TryGetValue(name, out build))
            {
                Build(() => { build(); return true; });
            }
            else
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no builder.");
            }
            foreach (MonoBehaviour m in AllComponents().OfType<MonoBehaviour>())
            {
                Messages.Send(m, "OnLevelWasLoaded", Application.loadedLevel);
            }
            if (SceneLoaded != null) SceneLoaded(name);
        }

        private static List<Component> AllComponents()
        {
            List<Component> all = new List<Component>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c.awoken && !c.destroyed) all.Add(c);
                }
            }
            return all;
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            return Running<MonoBehaviour>();
        }

        /// <summary>The enabled components of a type on active objects, in creation order.</summary>
        internal static List<T> Running<T>() where T : Behaviour
        {
            return AllComponents().OfType<T>().Where(b => !b.destroyed && b.enabled && b.owner.activeInHierarchy).ToList();
        }

        // ---- Frames ----

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            Time.Advance();

            foreach (MonoBehaviour m in Running().ToList())
            {
                if (m.started || !m.enabled || m.destroyed || !m.owner.activeInHierarchy) continue;
                m.started = true;
                object result = Messages.Call(m, "Start");
                if (result is System.Collections.IEnumerator) m.StartCoroutine((System.Collections.IEnumerator)result);
            }
            // FixedUpdate runs exactly once per Step, before Update, whereas Unity calls it once
            // for each fixed timestep that has passed, which can be zero or several times in a
            // frame.
            CallAll("FixedUpdate");
            CallAll("Update");
            Coroutines.RunInvokes();
            Coroutines.Resume(false);
            Animation.TickAll();
            AudioSource.TickAll();
            if (Ticking != null)
            {
                try
                {
                    Ticking();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            CallAll("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it once for each GUI event, such as
            // layout and repaint, so several times a frame.
            CallAll("OnGUI");
            Coroutines.Resume(true);

            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToList())
            {
                if (pending.Value > Time.time + 1e-4f) continue;
                pendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }

            while (pendingLoads.Count > 0)
            {
                AsyncOperation op = pendingLoads[0];
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    break;
                }
                pendingLoads.RemoveAt(0);
                LoadScene(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
            Input.EndFrame();
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour m in Running().ToList())
            {
                if (!m.started || m.destroyed || !m.enabled || !m.owner.activeInHierarchy) continue;
                Messages.Call(m, message);
            }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        /// <summary>Set once the game has quit (Application.Quit): the host program ends.</summary>
        public static bool QuitRequested;

        /// <summary>Sends OnApplicationQuit, as Unity does when the player quits.</summary>
        public static void Quit()
        {
            // Unlike Unity's player, which closes after OnApplicationQuit, this only sets
            // QuitRequested, sends the message and saves PlayerPrefs; frames still run if the host
            // keeps stepping.
            QuitRequested = true;
            foreach (MonoBehaviour m in AllComponents().OfType<MonoBehaviour>()) Messages.Call(m, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Starts Random's sequence anew from a seed (Reset uses 0, so each test sees the same sequence).</summary>
        public static void SeedRandom(int seed)
        {
            Random.Seed(seed);
        }

        /// <summary>Destroys every object and clears the stand-ins' state (for tests).</summary>
        public static void Reset()
        {
            SeedRandom(0);
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
            }
            objects.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            prefabs.Clear();
            Errors.Clear();
            Coroutines.Clear();
            Time.Reset();
            Input.EndFrame();
            Resources.Clear();
            PlayerPrefs.Reload();
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            QuitRequested = false;
            if (Resetting != null) Resetting();
        }
    }
}
