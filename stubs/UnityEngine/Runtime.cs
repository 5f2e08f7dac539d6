// Stand-in of the Unity engine: time, input, logging, resources, settings, the application and JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        /// <summary>Scaled time since the start.</summary>
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    /// <summary>
    /// Holds only five keys, and their numeric values are not Unity's.
    /// </summary>
    public enum KeyCode
    {
        None,
        Space,
        A,
        Alpha1,
        Alpha2
    }

    /// <summary>Keyboard and mouse as the player sets them for each frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// Any button but 0 reads false here, unlike Unity, which also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>A registered prefab; for any other path a blank asset named after the path's last part, the same for the same path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            }
            // Unity gives null for a path with no asset; this stub never does for types other than
            // GameObject.
            if (!assets.TryGetValue(path, out Object asset) || !(asset is T))
            {
                asset = (T)Activator.CreateInstance(typeof(T), true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                assets[path] = asset;
            }
            return (T)asset;
        }
    }

    public static class Application
    {
        /// <summary>The folder that PERSISTENT_DATA_PATH names, else one beside the program; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The player ends after the frame, destroying every object.</summary>
        public static void Quit() => Engine.Quit();
    }

    /// <summary>Kept in a file under persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, float> Read()
        {
            Dictionary<string, float> values = new Dictionary<string, float>();
            if (!System.IO.File.Exists(File)) return values;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = float.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture);
            }
            return values;
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static float GetFloat(string key) => Read().TryGetValue(key, out float v) ? v : 0f;

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> values = Read();
            values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>The fields Unity serializes, written and read by Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json)
        {
            T value = JsonConvert.DeserializeObject<T>(json, settings);
            Serialization.FillDefaults(value, 0);
            return value;
        }
    }
}
