// Stand-in for Unity (UnityEngine): the value types, assets, components, attributes and services
// that the game's scripts use, with only the members that they and the start call. Not Unity:
// there is no renderer, physics or sound device here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Gives the game's scripts plain value types and minimal asset, component and service classes,
    /// with Input's axes and Time.deltaTime set from inside the assembly, while PlayerPrefs and
    /// persistentDataPath reach the real disk.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    /// <summary>A rotation kept as its Euler angles, each in 0..360: nothing here composes rotations.</summary>
    public struct Quaternion
    {
        Vector3 m_Euler;
        /// <summary>
        /// Zero angles mean no rotation here, so default is identity, unlike Unity, whose default
        /// quaternion is all zeros rather than identity.
        /// </summary>
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z)
            => new Quaternion { m_Euler = new Vector3(Mathf.Repeat(x, 360f), Mathf.Repeat(y, 360f), Mathf.Repeat(z, 360f)) };
        public Vector3 eulerAngles { get => m_Euler; set => this = Euler(value.x, value.y, value.z); }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            return delta > 180f ? delta - 360f : delta;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Time
    {
        /// <summary>Scales deltaTime, Invoke, WaitForSeconds and Destroy's delay; 0 holds them.</summary>
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// An axis name absent from this table gives 0, while Unity throws an ArgumentException for
        /// an axis that is not set up.
        /// </summary>
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        /// <summary>The value the host holds the axis at, 0 when it holds none.</summary>
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Loaded = new Dictionary<string, GameObject>();

        /// <summary>The art is not here: each name gives a blank placeholder prefab.</summary>
        public static Object Load(string path)
        {
            if (!s_Loaded.TryGetValue(path, out var prefab))
            {
                s_Loaded[path] = prefab = new GameObject(path);
                EngineHost.KeepAsPrefab(prefab);
            }
            return prefab;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var asset = new T();
            Engine.FillSerialized(asset, 0);
            return asset;
        }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    /// <summary>There is no sound device: playing only marks the source as playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        /// <summary>
        /// Does nothing, whereas Unity creates a temporary object with an AudioSource that plays
        /// the clip and is then destroyed.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>Keeps its bools and IK goals; there are no animations to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();

        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var value) && value;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => m_IKPositions[goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => m_IKPositions.TryGetValue(goal, out var position) ? position : default;
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        public Collision(Collider other) => collider = other;
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Find(go => go.tag == "MainCamera" && go.GetComponent<Camera>() != null)?.GetComponent<Camera>();
    }

    public static class Application
    {
        static string s_Created;

        /// <summary>UNITY_PERSISTENT_DATA_PATH points it elsewhere, for tests and tries.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bike-stunt-pizza");
                if (path != s_Created)
                {
                    Directory.CreateDirectory(path);
                    s_Created = path;
                }
                return path;
            }
        }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.Quit = true;
    }

    /// <summary>Kept in PlayerPrefs.json in persistentDataPath, so it lasts from one run to the next.</summary>
    public static class PlayerPrefs
    {
        static string s_File;
        static Dictionary<string, int> s_Ints;

        static Dictionary<string, int> Ints
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Ints = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
                }
                return s_Ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            // Rewrites the file on every SetInt, where Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Ints));
        }
    }

    /// <summary>Unity's rule: fields only, public or [SerializeField]; references to objects are left out.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
        };

        static void UnityFields(JsonTypeInfo info)
        {
            // Dictionaries, lists and primitives keep System.Text.Json's default handling, so a
            // dictionary field is written and read, which Unity's JsonUtility skips.
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            foreach (var field in Engine.SerializedFields(info.Type))
            {
                if (typeof(Object).IsAssignableFrom(field.FieldType))
                    continue;
                var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
