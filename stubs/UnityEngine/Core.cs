// Stand-in for the Unity engine (not Unity's code): values, time, input, the player's log, PlayerPrefs,
// Resources, audio and animators, with only the members the game and its example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        /// <summary>
        /// Unity's == treats vectors a tiny distance apart as equal; here every component must
        /// match exactly, so results of float arithmetic can compare unequal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }

        /// <summary>
        /// Unity rounds each component to a fixed number of decimals; here the default float text
        /// is used.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>
        /// Unity's float Range can return the maximum; here NextDouble stays below 1, so Range(0f,
        /// 1f) gives values in [0, 1) and never 1 itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Player.FrameTime; } }
        public static float time { get; internal set; }
    }

    /// <summary>A fixed phone screen.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420; } }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Player.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unity closes the player; here only a flag is raised for Player to read.
            Player.QuitRequested = true;
        }
    }

    /// <summary>Appends to the player's log file: the path in UNITY_LOG_FILE, else Player.log in the
    /// working directory.</summary>
    public static class Debug
    {
        public static string LogPath { get { return Environment.GetEnvironmentVariable("UNITY_LOG_FILE") ?? "Player.log"; } }

        public static void Log(object message) { Write("", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string prefix, object message)
        {
            File.AppendAllText(LogPath, prefix + message + Environment.NewLine);
        }
    }

    /// <summary>Ints and strings per key, typed as Unity's; saved to a file at each Set and read at the start
    /// of a scene. The file is the path in UNITY_PLAYERPREFS_FILE, else PlayerPrefs.json in the working
    /// directory.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        public static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; } }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        static Store Data
        {
            get
            {
                if (store == null) Load();
                return store;
            }
        }

        static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }
    }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class RuntimeAnimatorController : Object
    {
        internal string defaultState;
    }

    /// <summary>Reads src/Resources/, copied beside the program: a sprite is a .png, a sheet's slices are
    /// NAME_0.png, NAME_1.png..., a controller is a .controller whose first line names its default state,
    /// a text asset a .csv or .txt.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object found;
            string key = typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out found))
            {
                found = Find(typeof(T), path);
                loaded[key] = found;
            }
            return found as T;
        }

        static Object Find(Type type, string path)
        {
            string file = Path.Combine(Dir, path);
            if ((type == typeof(Sprite) || type == typeof(Object)) && File.Exists(file + ".png"))
                return new Sprite { name = Path.GetFileName(path) };
            if ((type == typeof(RuntimeAnimatorController) || type == typeof(Object)) && File.Exists(file + ".controller"))
            {
                string first = File.ReadLines(file + ".controller").FirstOrDefault();
                return new RuntimeAnimatorController { name = Path.GetFileName(path), defaultState = string.IsNullOrEmpty(first) ? null : first.Trim() };
            }
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                if ((type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ext))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = new List<T>();
            // Unity's LoadAll returns every asset at the path; here numbered files are read from
            // _0 up and the first missing number ends the list, so NAME_0 and NAME_2 give one
            // item.
            for (int i = 0; ; i++)
            {
                T item = Load<T>(path + "_" + i);
                if (item == null) break;
                all.Add(item);
            }
            return all.ToArray();
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;
        public float volume = 1;
        public bool mute;
        [NonSerialized] float playingUntil = -1;

        /// <summary>Assigning a different clip stops the one that plays, as Unity does.</summary>
        public AudioClip clip
        {
            get { return current; }
            set { if (value != current) Stop(); current = value; }
        }

        public bool isPlaying { get { return clip != null && Time.time < playingUntil; } }

        public void Play()
        {
            playingUntil = clip != null ? Time.time + clip.length : -1;
            if (clip != null && !mute) Debug.Log("Sound: " + clip.name);
        }

        public void Stop() { playingUntil = -1; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && state == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Unity warns when the controller has no parameter of that name; here any name is stored
        /// without a check.
        /// </summary>
        public void SetInteger(string name, int value) { ints[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>The controller's default state.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored and the state never changes, since SetInteger and speed lead
            // to no transition here, unlike Unity, which reports the state the controller is in.
            return new AnimatorStateInfo { state = runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : null };
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            ints = new Dictionary<string, int>(((Animator)source).ints);
        }
    }

    public class ParticleSystem : Component { }
}
