// Stand-in for the Unity engine's runtime services: Time, Application, Debug, Input, PlayerPrefs,
// Resources, Screen, SystemInfo, GUI and Camera. What a phone shows outside the game prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly this long in this stub, so deltaTime, unscaledDeltaTime and
        /// realtimeSinceStartup grow in fixed steps, unlike Unity, where they measure real elapsed
        /// time.
        /// </summary>
        public const float frameTime = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Here it is the scaled frame time and cannot be set, so it is zero while timeScale is
        /// zero, unlike Unity's settable fixed step, which timeScale does not change.
        /// </summary>
        public static float fixedDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            realtimeSinceStartup += frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath { get; internal set; }

        public static NetworkReachability internetReachability =>
            Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.WriteLine("[phone] opened " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        private static bool held, down, up;
        /// <summary>
        /// The pointer always sits at (540, 960, 0), and only button 0 is ever down, unlike Unity,
        /// which reports the real pointer.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2, Screen.height / 2, 0);
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        internal static void Set(bool touching)
        {
            if (touching == held) return;
            held = touching;
            if (touching) down = true; else up = true;
        }

        internal static void EndFrame() => down = up = false;
        internal static void Reset() => held = down = up = false;
    }

    /// <summary>Kept as lines key=value in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;

        /// <summary>
        /// Each call rewrites the whole file, unlike Unity, which keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset() => values = null;
    }

    /// <summary>
    /// A prefab the host registered under the name, else Resources/&lt;name&gt;.json beside the build read
    /// into a new asset: public fields, enum names, lists and dictionaries; a GameObject names a prefab.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.Prefab(path) is GameObject prefab) return prefab as T;
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
                    asset = (Object)Read(json.RootElement, typeof(T));
                asset.name = path;
                loaded[path] = asset;
            }
            return asset as T;
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(GameObject)) return Engine.Prefab(json.GetString()) ?? throw new KeyNotFoundException("no prefab " + json.GetString());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
                return list;
            }
            object result = Activator.CreateInstance(type);
            if (result is IDictionary dictionary)
            {
                Type[] types = type.GetGenericArguments();
                foreach (JsonProperty entry in json.EnumerateObject())
                    dictionary[types[0].IsEnum ? Enum.Parse(types[0], entry.Name) : entry.Name] = Read(entry.Value, types[1]);
                return result;
            }
            foreach (JsonProperty entry in json.EnumerateObject())
            {
                FieldInfo field = type.GetField(entry.Name, BindingFlags.Instance | BindingFlags.Public);
                field?.SetValue(result, Read(entry.Value, field.FieldType));
            }
            return result;
        }

        internal static void Reset() => loaded.Clear();
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> drawing = new List<string>();
        internal static List<string> shown = new List<string>();

        /// <summary>
        /// Only the text is recorded and nothing is drawn, unlike Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => drawing.Add(text);

        internal static void Reset()
        {
            drawing.Clear();
            shown = new List<string>();
        }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }
}
