// A plain stand-in for Unity's engine, not a rebuild of it: only the members that the game's scripts in
// src/ call, plus the little a host needs to drive them (SceneManager.Register, Engine.Frame,
// PlayerPrefs.Save and DeleteAll, Animator.triggers). No rendering, no collisions, no real physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Unity's Instantiate copies every component and child of the original. This stub
            // makes a bare GameObject with only a Transform, the original's name plus "(Clone)"
            // and the given placement.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            clone.transform.parent = parent;
            return clone;
        }
    }

    /// <summary>
    /// Each new GameObject joins the scene being built or played.
    /// </summary>
    public class GameObject : Object
    {
        public string name;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// The frame loop that the engine runs; the host calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Component> live = SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>())
            {
                Call(behaviour, "Update");
            }
            // Unity moves a Rigidbody2D in its physics steps with collisions. Here gravity is
            // added to the velocity and the velocity to the position once a frame, and nothing
            // ever stops a body.
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.localPosition.x += body.velocity.x * Time.deltaTime;
                body.transform.localPosition.y += body.velocity.y * Time.deltaTime;
            }
            SceneManager.SwapAtEndOfFrame();
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, one "key=value" a line: read on first use,
    /// written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        /// <summary>
        /// Unity keeps PlayerPrefs in its own platform storage. This stub reads a text file once
        /// and then works in memory, so changes reach the file only through Save.
        /// </summary>
        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "=" + pair.Value));
        public static void DeleteAll() => values = new Dictionary<string, string>();
    }

    public class Animator : Component
    {
        /// <summary>
        /// The hashes of the triggers set so far, for the host to read.
        /// </summary>
        public readonly List<int> triggers = new List<int>();

        /// <summary>
        /// Unity's StringToHash gives a name the same number on every run. string.GetHashCode in
        /// .NET can differ between processes, so these hashes hold only within one run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(int id) => triggers.Add(id);
    }

    public class BoxCollider2D : Component
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// The host sets the touches of each frame.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The host registers a builder for each scene; LoadScene swaps to it at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string next;
        public static string current;
        public static List<GameObject> objects = new List<GameObject>();

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("No scene is registered as " + sceneName);
            }
            next = sceneName;
        }

        internal static void SwapAtEndOfFrame()
        {
            if (next == null)
            {
                return;
            }
            current = next;
            next = null;
            objects = new List<GameObject>();
            builders[current]();
        }
    }
}
