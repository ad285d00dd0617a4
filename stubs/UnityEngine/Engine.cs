// Stand-in for the Unity 4 engine (Unity itself cannot run here): time, input, screen, saved
// settings, application, downloads, resources and logging. Nothing is drawn or played; what the
// game asks of the device is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 acceleration { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        // The host has no pointer: no mouse button is ever pressed.
        public static bool GetMouseButtonDown(int button) { return false; }
        /// <summary>
        /// An axis never set gives 0 here. Unity throws for an axis name not defined in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The whole file is rewritten on every set. Unity writes preferences on quit or on
            // PlayerPrefs.Save. With no file, the values last only for this run.
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        internal static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.LastIndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool runInBackground { get; set; }

        public static void Quit() { Debug.Log("Application.Quit"); Host.quit = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Host.loading = new AsyncOperation { level = levelName };
            return Host.loading;
        }
    }

    public class AsyncOperation
    {
        internal string level;
        internal bool isDone;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Fetches http(s) with HttpClient and file:// from disk; images are not decoded.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> fetch;

        public WWW(string url)
        {
            texture = new Texture { name = url };
            fetch = url.StartsWith("file://") ? ReadFile(url) : client.GetStringAsync(url);
        }

        static Task<string> ReadFile(string url)
        {
            try { return Task.FromResult(File.ReadAllText(new Uri(url).LocalPath)); }
            catch (Exception e) { return Task.FromException<string>(e); }
        }

        internal bool isDone { get { return fetch.IsCompleted; } }
        public string text { get { return fetch.IsCompletedSuccessfully ? fetch.Result : string.Empty; } }
        public string error { get { return fetch.IsFaulted ? fetch.Exception.GetBaseException().Message : fetch.IsCanceled ? "timed out" : null; } }
        public Texture texture { get; private set; }
        public void Dispose() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// The type argument is ignored here. Unity returns an asset at that path only if it is of
        /// the requested type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public enum TextAnchor { UpperCenter, MiddleLeft }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }
}
