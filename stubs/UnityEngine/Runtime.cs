// Stand-in for the Unity engine: time, input, screen, application, log, PlayerPrefs, Resources and
// the immediate-mode GUI, all fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, Repaint = 7, Layout = 8, mouseDown = 0, mouseUp = 1, keyDown = 4, repaint = 7, layout = 8 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class Time
    {
        public static float time, deltaTime = Engine.Step, realtimeSinceStartup, timeScale = 1f;
        public static int frameCount;
    }

    public static class Input
    {
        static Vector3 pos;
        static bool held, down, up;
        public static string typed = "";

        // The host's input for the next frame.
        public static void Press(float x, float y) { pos = new Vector3(x, y, 0); down = true; held = true; }
        public static void Move(float x, float y) { pos = new Vector3(x, y, 0); }
        public static void Release(float x, float y) { pos = new Vector3(x, y, 0); up = true; held = false; }
        public static void Type(string text) { typed += text; }
        internal static void EndFrame() { down = up = false; typed = ""; }
        internal static void Reset() { EndFrame(); held = false; pos = Vector3.zero; }

        public static Vector3 mousePosition => pos;
        /// <summary>
        /// Only button 0 is known here; any other button always reads false, where Unity reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static bool GetMouseButton(int b) => b == 0 && held;
        /// <summary>
        /// The mouse counts as one touch while held and in the frame it is released, where Unity
        /// counts only fingers on a touch screen.
        /// </summary>
        public static int touchCount => held || up ? 1 : 0;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen = true;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "album-data");
        /// <summary>
        /// Both paths are the persistent data folder in this stub; Unity gives each its own folder.
        /// </summary>
        public static string dataPath => persistentDataPath;
        public static string streamingAssetsPath => persistentDataPath;
        public static string loadedLevelName = "";
        public static bool isPlaying => true;
        public static void LoadLevel(string name) { Engine.Log("LoadLevel: " + name); Engine.PendingLevel = name; }
        public static void LoadLevel(int index) => LoadLevel(Engine.Scenes.Keys.ElementAt(index));
        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
        /// <summary>
        /// Quit only logs and the program goes on, where Unity ends the player.
        /// </summary>
        public static void Quit() => Engine.Log("Application.Quit");
        /// <summary>
        /// The file holds a blank image of the screen's size, since nothing is drawn, where Unity
        /// captures what the screen shows.
        /// </summary>
        public static void CaptureScreenshot(string file) => File.WriteAllBytes(Path.Combine(persistentDataPath, file), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Log("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Engine.Log("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Engine.Report(e);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "host-device-0001";
        public static string deviceName => "host";
    }

    // Kept in a file under the data folder, written at each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        public static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }
        static void Set(string key, string v) { values[key] = v; Save(); }
        public static void SetInt(string key, int v) => Set(key, v.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float v) => Set(key, v.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key, float def = 0) => values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : def;
        public static string GetString(string key, string def = "") => values.TryGetValue(key, out var v) ? v : def;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
    }

    // Returns what the host registered under the name.
    public static class Resources
    {
        public static Object Load(string path) => Engine.ResourceTable.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
    }

    // Immediate-mode GUI: one OnGUI pass an event of the frame (mouse down, mouse up, typing),
    // then a repaint pass whose labels `dump` shows. GUI rectangles measure y from the top.
    public static class GUI
    {
        internal static readonly List<string> Drawn = new List<string>();
        static Vector2 pressAt;
        static Rect? focused;
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static int depth;
        public static bool enabled = true;

        internal static IEnumerable<Event> BeginFrame()
        {
            Drawn.Clear();
            var m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            var list = new List<Event>();
            if (Input.GetMouseButtonDown(0)) { pressAt = m; list.Add(new Event { type = EventType.MouseDown, mousePosition = m }); }
            if (Input.GetMouseButtonUp(0)) list.Add(new Event { type = EventType.MouseUp, mousePosition = m });
            if (Input.typed.Length > 0) list.Add(new Event { type = EventType.KeyDown, mousePosition = m });
            list.Add(new Event { type = EventType.Repaint, mousePosition = m });
            GUILayout.y = 0;
            return list;
        }
        static bool Repaint => Event.current?.type == EventType.Repaint;

        public static void Label(Rect r, string text) { if (Repaint) Drawn.Add("Label " + text); }
        public static void Label(Rect r, string text, GUIStyle style) => Label(r, text);
        public static void Box(Rect r, string text) => Label(r, text);
        public static void DrawTexture(Rect r, Texture t) { if (Repaint) Drawn.Add("Texture " + (t == null ? "none" : t.name)); }
        public static void DrawTexture(Rect r, Texture t, ScaleMode mode) => DrawTexture(r, t);
        public static void DrawTexture(Rect r, Texture t, ScaleMode mode, bool alpha) => DrawTexture(r, t);
        public static bool Button(Rect r, string text)
        {
            if (Repaint) Drawn.Add("Button " + text);
            var e = Event.current;
            return e != null && e.type == EventType.MouseUp && r.Contains(e.mousePosition) && r.Contains(pressAt);
        }
        public static bool Button(Rect r, string text, GUIStyle style) => Button(r, text);
        public static bool Button(Rect r, Texture t) => Button(r, t == null ? "" : t.name);
        public static string TextField(Rect r, string text)
        {
            var e = Event.current;
            if (e != null && e.type == EventType.MouseDown && r.Contains(e.mousePosition)) focused = r;
            if (e != null && e.type == EventType.KeyDown && (focused == null || focused.Value.Equals(r)))
            {
                focused = r;
                // The field's text is replaced by all the text typed this frame, where Unity
                // inserts the keystrokes at the cursor.
                text = Input.typed;
            }
            if (Repaint) Drawn.Add("TextField " + text);
            return text;
        }
        public static string TextField(Rect r, string text, GUIStyle style) => TextField(r, text);
    }

    public static class GUILayout
    {
        internal static float y;
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(new Rect(0, y += 20, 200, 20), text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(new Rect(0, y += 20, 200, 20), text);
        /// <summary>
        /// Width and Height options are ignored: every layout control is a 200 by 20 rect placed 20
        /// below the one before.
        /// </summary>
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
    }
    public class GUILayoutOption { }
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public GUIStyle() { }
        /// <summary>
        /// The copy constructor copies nothing in this stub, where Unity copies every setting of
        /// the other style.
        /// </summary>
        public GUIStyle(GUIStyle other) { }
    }
    public class GUIStyleState { public Texture2D background; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
