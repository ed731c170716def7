// Stand-in for the Unity engine (not Unity's code): the player loop, scenes, time, saved settings,
// resources and the log. Host and the members marked "host" are not in Unity: they are what the
// host (example/, tests/) needs to register scenes and resources and to run frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool building, assets, inFrame;
        internal static int frameCount, pendingLevel = -1;

        internal static IEnumerable<GameObject> Active() { return scene.Where(g => g.activeInHierarchy).ToArray(); }

        static MonoBehaviour[] Behaviours() { return Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray(); }

        /// <summary>Host: what build creates are assets (prefabs), never in the scene and never woken.</summary>
        public static void Assets(Action build)
        {
            assets = true;
            try { build(); } finally { assets = false; }
        }

        /// <summary>Host: drops the scene, builds the indexed one of the build list, then wakes it.</summary>
        internal static void Load(int index)
        {
            foreach (GameObject g in scene.ToArray())
                g.DestroyNow();
            destroyQueue.Clear();
            Physics.touching.Clear();
            Application.loadedLevel = index;
            building = true;
            try { SceneManagement.SceneManager.buildList[index](); } finally { building = false; }
            foreach (GameObject g in scene.ToArray())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (!mb.awoken)
                            mb.Wake();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled)
                    mb.Call(message);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.gameObject.activeInHierarchy)
                    mb.Resume(endOfFrame);
        }

        /// <summary>Host: one frame: Start, a physics step, Update, coroutines, LateUpdate, the frame's end, destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / Application.targetFrameRate;
            Time.time += Time.deltaTime;
            inFrame = true;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            Physics.Step();
            Send("Update");
            Resume(false);
            Send("LateUpdate");
            Resume(true);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                if (d.Key is GameObject g)
                    g.DestroyNow();
                else if (d.Key is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            inFrame = false;
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        /// <summary>Host: runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * Application.targetFrameRate); i++)
                Frame();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Application
    {
        public static int targetFrameRate = 50;
        public static int loadedLevel { get; internal set; }

        /// <summary>Loads at the end of the frame when called inside one, else at once.</summary>
        public static void LoadLevel(int index)
        {
            if (Host.inFrame)
                Host.pendingLevel = index;
            else
                Host.Load(index);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host: makes an asset loadable at that path, as a Resources folder would.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return registered.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    /// <summary>Kept for the process.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host: the build list; each entry creates its scene's objects, as the editor's scene file would.</summary>
        public static readonly List<Action> buildList = new List<Action>();
    }
}
