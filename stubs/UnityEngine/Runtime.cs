// Stand-in for the engine's runtime services: Time, Input, Application, PlayerPrefs, Screen,
// SystemInfo, QualitySettings and Resources. A host sets what is held, the axes and the pointer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3,
    }

    public static class Time
    {
        static double now, levelStart;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelStart);

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            now += dt;
        }
        internal static void LevelLoaded() => levelStart = now;
        internal static void Reset()
        {
            now = levelStart = 0;
            deltaTime = 0;
            timeScale = 1;
        }
    }

    /// <summary>Buttons and keys are named inputs the host holds; a Down is true only in the first frame
    /// after something is pressed, an Up only in the frame after its release.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
        static HashSet<string> frameHeld = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int touchesNextFrame;
        public const string Mouse = "mouse";

        public static Vector3 mousePosition;
        public static int touchCount { get; private set; }

        /// <summary>Holds a key (by its KeyCode name), a button by name, or "mouse".</summary>
        public static void Hold(string input)
        {
            if (held.Add(input)) pressed.Add(input);
        }
        public static void Release(string input)
        {
            if (held.Remove(input)) released.Add(input);
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>The next frame has one touch on the screen.</summary>
        public static void Touch() => touchesNextFrame = 1;

        internal static void BeginFrame()
        {
            down = new HashSet<string>(pressed);
            up = new HashSet<string>(released);
            pressed.Clear();
            released.Clear();
            frameHeld = new HashSet<string>(held);
            touchCount = touchesNextFrame;
            touchesNextFrame = 0;
        }

        internal static void Reset()
        {
            foreach (HashSet<string> set in new[] { held, pressed, released, frameHeld, down, up }) set.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            touchCount = touchesNextFrame = 0;
        }

        public static bool GetKey(KeyCode key) => frameHeld.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButton(string name) => frameHeld.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// In this stub it gives the same value as GetAxis, the value the host set, while Unity
        /// smooths GetAxis and only GetAxisRaw gives the unsmoothed value.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        /// <summary>
        /// Only button 0, held as "mouse", is tracked in this stub and any other button gives
        /// false, unlike Unity, where 1 and 2 report the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && frameHeld.Contains(Mouse);
        public static bool GetMouseButtonDown(int button) => button == 0 && down.Contains(Mouse);
        public static bool GetMouseButtonUp(int button) => button == 0 && up.Contains(Mouse);
    }

    public static class Application
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, where it is false for code running in the editor
        /// outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestLevel(name);

        public static void Quit()
        {
            Engine.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Saved values, kept in a file so a second run sees what the first saved.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>The file behind the store; null keeps it in memory. Setting it loads the file.</summary>
        public static string FilePath
        {
            get => file;
            set
            {
                file = value;
                values.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        /// <summary>Every saved key and value.</summary>
        public static IReadOnlyDictionary<string, string> All => values;

        static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key) =>
            values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
        /// <summary>
        /// Each Set writes the whole store to the file at once, whereas Unity writes to disk only
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName = "Stand-in Renderer";
    }

    public static class QualitySettings
    {
        public static int qualityLevel = 2;
        public static int GetQualityLevel() => qualityLevel;
    }

    /// <summary>Loads a prefab the host registered under a path, else a blank placeholder file from the
    /// repository's Resources/ folder (.png textures or sprites, .wav clips, .mat materials).</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static string root;

        public static string Root
        {
            get => root ??= FindRoot();
            set => root = value;
        }

        static string FindRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "Resources");
                    if (Directory.Exists(Path.Combine(candidate, "MenuAssets"))) return candidate;
                }
            return "Resources";
        }

        internal static void Reset() => loaded.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        static Object Load(string path, Type type)
        {
            GameObject prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            if (loaded.TryGetValue((path, type), out Object cached)) return cached;
            Object asset = null;
            if (File.Exists(Path.Combine(Root, path + ".png")))
                asset = type == typeof(Sprite) ? new Sprite() : new Texture2D();
            else if (File.Exists(Path.Combine(Root, path + ".wav"))) asset = new AudioClip();
            else if (File.Exists(Path.Combine(Root, path + ".mat"))) asset = new Material();
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = path;
            return loaded[(path, type)] = asset;
        }
    }
}
