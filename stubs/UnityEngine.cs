// Stand-in of the game engine, not the engine itself: the objects, lifecycle, frame loop, time,
// input and small helpers that the scripts in src/ call, and Host, with which the start drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the object with its children and components; references inside the copy point at the copy.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.Wake();
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity appends "(Clone)".
            var c = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
            c.transform.position = g.transform.position;
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (var comp in g.components)
            {
                var n = (Component)comp.MemberwiseClone();
                n.gameObject = c;
                c.components.Add(n);
                map[comp] = n;
            }
            foreach (var child in g.transform.children)
                Copy(child.gameObject, map).transform.parent = c.transform;
            return c;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.GetValueOrDefault(o, o);
            if (value is Object[] a)
            {
                a = (Object[])a.Clone();
                for (int i = 0; i < a.Length; i++) a[i] = (Object)Remap(a[i], map);
                return a;
            }
            return value;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Host.destroyed.Add((GameObject)obj);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(string methodName) => Host.Resume(this, (IEnumerator)Call(Method(methodName), null));

        internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal object Call(MethodInfo method, object value) =>
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);

        internal void Run(string name)
        {
            if (Method(name) is MethodInfo m) Call(m, null);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here; Unity runs them at once when a behaviour is added to
            // an active object, while here they wait for Wake at scene load or SetActive.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeSelf;
            activeSelf = value;
            if (value && !was && Host.objects.Contains(this)) Wake();
        }

        // Awake the first time, then OnEnable, for this object and its children, while active.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    b.Run("Awake");
                }
                b.Run("OnEnable");
            }
            foreach (var child in transform.children) child.gameObject.Wake();
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message nobody takes throws here; Unity logs an error by default instead.
            if (!Send(methodName, value)) throw new MissingMethodException(name, methodName);
        }

        internal bool Send(string methodName, object value)
        {
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (b.Method(methodName) is MethodInfo m)
                {
                    b.Call(m, value);
                    found = true;
                }
            return found;
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.Find(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            // Setting null throws here, and the old parent keeps this in its children; Unity
            // accepts null to unparent and moves the child out of the old list.
            set
            {
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    // Host side: the build list of scenes, the objects of the loaded one, and the frame.
    public static class Host
    {
        public static List<Action> scenes = new List<Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static int scene;
        internal static int? nextScene;
        internal static List<GameObject> destroyed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float fixedTimeOwed;

        // Removes every object, builds scene index, then wakes and starts it once it is whole.
        public static void Load(int index)
        {
            objects.Clear();
            coroutines.Clear();
            destroyed.Clear();
            nextScene = null;
            scene = index;
            scenes[index]();
            foreach (var g in objects.ToList())
                if (g.transform.parent == null) g.Wake();
            Each("Start");
        }

        // One frame at 60 a second, with these keys held.
        public static void Frame(params KeyCode[] keys)
        {
            Input.previous = Input.held;
            Input.held = keys;
            Time.frameDelta = Time.timeScale / 60;
            Time.time += Time.frameDelta;
            Each("Start");
            for (fixedTimeOwed += Time.frameDelta; fixedTimeOwed >= Time.fixedDeltaTime; fixedTimeOwed -= Time.fixedDeltaTime)
            {
                Time.inFixedStep = true;
                Each("FixedUpdate");
                Physics2D.Step(objects);
                Time.inFixedStep = false;
            }
            Each("Update");
            foreach (var c in coroutines.Where(c => c.due <= Time.time).ToList())
            {
                coroutines.Remove(c);
                if (c.owner.gameObject.activeInHierarchy) Resume(c.owner, c.routine);
            }
            foreach (var g in destroyed) Remove(g);
            destroyed.Clear();
            if (nextScene is int next) Load(next);
        }

        // Start runs once, before a behaviour's first FixedUpdate or Update, for objects made this frame too.
        static void Each(string method)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (!objects[i].activeInHierarchy) continue;
                foreach (var b in objects[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (method == "Start")
                    {
                        if (b.started) continue;
                        b.started = true;
                    }
                    else if (!b.started) continue;
                    b.Run(method);
                }
            }
        }

        static void Remove(GameObject g)
        {
            objects.Remove(g);
            foreach (var child in g.transform.children) Remove(child.gameObject);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Time
    {
        public static float timeScale = 1, fixedDeltaTime = 0.02f, time;
        internal static float frameDelta;
        internal static bool inFixedStep;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
    }

    public enum KeyCode { Escape, Space, R, LeftArrow, RightArrow, DownArrow }

    // The keys come from the host, a frame at a time.
    public static class Input
    {
        internal static KeyCode[] held = { }, previous = { };
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
    }

    public static class Application
    {
        public static bool quitting; // host side: the start stops its loop
        public static void Quit() => quitting = true;
    }

    // Keeps its ints in a small file, a "key=value" line each.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().GetValueOrDefault(key, defaultValue);

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }
}
