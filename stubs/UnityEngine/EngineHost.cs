// Stand-in for Unity's engine API (not the real engine): the host-side player loop, Time, Screen, Application, Resources, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objs = new List<GameObject>();
        internal static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static double now, unscaled;

        public static event Action<float> Updating;
        public static event Action Cleared;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;
        public static bool LogToConsole;
        public static readonly List<string> Logs = new List<string>();
        public static readonly string[] Layers = new string[32];

        static EngineHost() { new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(Layers, 0); }

        // one player-loop frame
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.unscaledDeltaTime = deltaTime;
            // Each frame here overwrites fixedDeltaTime with the scaled frame step and runs
            // FixedUpdate exactly once; Unity keeps fixedDeltaTime as a setting and runs
            // FixedUpdate zero or more times per frame to match it.
            Time.deltaTime = Time.fixedDeltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;
            unscaled += deltaTime;
            Time.frameCount++;
            var bs = new List<MonoBehaviour>();
            foreach (var g in objs.ToArray())
                foreach (var c in g._comps) if (c is MonoBehaviour m) bs.Add(m);
            foreach (var m in bs) if (m._on && !m._started) { m._started = true; m.Send("Start", null); }
            Each(bs, "FixedUpdate");
            Each(bs, "Update");
            foreach (var m in bs) m.RunInvokes();
            foreach (var m in bs) m.RunCoroutines();
            Updating?.Invoke(Time.deltaTime);
            Each(bs, "LateUpdate");
            while (pending.Count > 0)
            {
                var a = pending.ToArray();
                pending.Clear();
                foreach (var o in a) Kill(o);
            }
            objs.RemoveAll(g => g._state == 2);
        }

        static void Each(List<MonoBehaviour> bs, string n)
        {
            foreach (var m in bs) if (m._on && m._started) m.Send(n, null);
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double end = unscaled + seconds - 1e-6; unscaled < end;) Frame(deltaTime);
        }

        // destroys every scene object, forgets assets, resets time
        public static void Clear()
        {
            for (int i = 0; i < 10 && objs.Count > 0; i++)
            {
                var a = objs.ToArray();
                foreach (var g in a) if (g.transform._parent is null) Kill(g);
                foreach (var g in a) Kill(g);
                objs.RemoveAll(g => g._state == 2);
            }
            objs.Clear();
            pending.Clear();
            assets.Clear();
            now = unscaled = 0;
            Time.frameCount = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1;
            Logs.Clear();
            QuitRequested = false;
            Cleared?.Invoke();
        }

        // a GameObject registered here becomes a prefab asset: out of the scene, no messages
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (!(asset is GameObject g)) return;
            var all = new List<GameObject>();
            g.Tree(all);
            foreach (var x in all)
            {
                x._live = false;
                foreach (var c in x._comps)
                    if (c is MonoBehaviour m) { m._on = false; m.StopAllCoroutines(); m.CancelInvoke(); }
            }
            objs.RemoveAll(x => !x._live);
        }

        internal static Object Asset(string path) => assets.TryGetValue(path, out var o) ? o : null;

        internal static void Kill(Object o)
        {
            if (o._state != 0) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                go.Tree(all);
                foreach (var g in all) g._state = 1;
                foreach (var g in all) foreach (var c in g._comps.ToArray()) (c as MonoBehaviour)?.Sync();
                foreach (var g in all) foreach (var c in g._comps.ToArray()) if (c is MonoBehaviour m && m._awake) m.Send("OnDestroy", null);
                foreach (var g in all) { g._state = 2; foreach (var c in g._comps) c._state = 2; }
                go.transform._parent?._children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                c._state = 1;
                if (c is MonoBehaviour m) { m.Sync(); if (m._awake) m.Send("OnDestroy", null); }
                c.gameObject._comps.Remove(c);
                c._state = 2;
            }
            else o._state = 2;
        }

        internal static void Log(string s)
        {
            Logs.Add(s);
            if (Logs.Count > 1000) Logs.RemoveAt(0);
            if (LogToConsole) Console.WriteLine(s);
        }

        // an exception in a script is logged and the frame goes on, as in Unity
        internal static void Exception(Exception x) => Log("Exception: " + x);
    }

    public static class Time
    {
        public static float time => (float)EngineHost.now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The size changes at once here; Unity applies a resolution change only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// Always true here; in Unity it is false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Settable and English unless set; in Unity it is read-only and reports the device's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Only raises EngineHost.QuitRequested and the program keeps running, where a Unity player
        /// would close.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Resources
    {
        // a registered asset, else a text file under EngineHost.ResourcesRoot
        public static Object Load(string path)
        {
            var a = EngineHost.Asset(path);
            if (a != null) return a;
            // The path with no added extension is tried first, so a path that includes an
            // extension still loads here, while Unity's Resources.Load expects the extension
            // omitted and finds nothing.
            foreach (var ext in new[] { "", ".txt", ".csv", ".bytes", ".tsv" })
            {
                var f = Path.Combine(EngineHost.ResourcesRoot, path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type type)
        {
            var o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
    }

    public static class Debug
    {
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => EngineHost.Log(S(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => EngineHost.Log("Warning: " + S(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => EngineHost.Log("Error: " + S(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
    }
}
