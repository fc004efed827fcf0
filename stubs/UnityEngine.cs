// Stand-in for the Unity engine: only the members that the game's scripts call, each doing its
// real work, and Engine, the host's side of it (frames, scenes, keys, trigger messages). It draws
// nothing, computes no physics and plays no sound; what would reach outside the game prints a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the name with (Clone), the tag, the active state and the given pose:
            // unlike Unity's Instantiate, the clone gets none of the original's components, so its
            // scripts never run.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Joins the loaded scene; a RectTransform among the types replaces the Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.FirstOrDefault(t => t == typeof(RectTransform)) ?? typeof(Transform));
            foreach (var type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag; unlike Unity, no OnEnable or OnDisable reaches the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Unlike Unity's AddComponent, which calls Awake and OnEnable on a new script at once,
            // this only creates and attaches the instance.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Matches the name exactly; unlike Unity, a name with slashes is not followed as a path
        /// through parents.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        /// <summary>
        /// A tag that no object carries gives null here, while Unity throws for a tag not defined
        /// in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<(string method, double due, float rate)> invokes = new List<(string, double, float)>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Engine.now + time, repeatRate));
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Calls the script's method of that name that takes these arguments, if it has one.</summary>
        internal bool Call(string method, params object[] args)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(a => a.GetType()).ToArray(), null);
            found?.Invoke(this, args);
            return found != null;
        }
    }

    public class Transform : Component
    {
        Vector3 place;

        /// <summary>As in Unity, the position of a destroyed object can't be read.</summary>
        public Vector3 position
        {
            // Only the getter checks: setting a destroyed object's position is accepted here, and
            // the read throws InvalidOperationException where Unity throws
            // MissingReferenceException.
            get => destroyed ? throw new InvalidOperationException(gameObject.name + " has been destroyed") : place;
            set => place = value;
        }
        public Quaternion rotation = Quaternion.identity;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        // Objects here have no parent, so local and world angles agree.
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class RectTransform : Transform
    {
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var toTarget = target - current;
            var distance = toTarget.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360, scale = MathF.Sin(half) / axis.magnitude;
            return new Quaternion(axis.x * scale, axis.y * scale, axis.z * scale, MathF.Cos(half));
        }

        /// <summary>Unity's order: about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var turned = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only these three keys exist, numbered 0 to 2 unlike Unity's key codes, so any other key name
    /// fails to parse.
    /// </summary>
    public enum KeyCode { Escape, G, LeftControl }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    /// <summary>Kept for the run, in Engine.prefs.</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Engine.prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void SetString(string key, string value) => Engine.prefs[key] = value;
        public static void DeleteKey(string key) => Engine.prefs.Remove(key);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing and ignores volumeScale; it only prints the clip's name.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"sound: {clip.name} played");
    }

    public class Animator : Behaviour
    {
        internal readonly SortedDictionary<string, bool> parameters = new SortedDictionary<string, bool>();
        /// <summary>
        /// Any name is stored; Unity sets only parameters that the Animator's controller defines
        /// and warns about others.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Collider : Component { }

    public class Collision { }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(int index) => Engine.pending = index;
        /// <summary>
        /// Returns nothing and loads like LoadLevel, at the end of the current step, while Unity's
        /// returns an AsyncOperation and loads over several frames.
        /// </summary>
        public static void LoadLevelAsync(int index) => LoadLevel(index);
        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);

        /// <summary>Asks the host to end its loop; the process itself goes on.</summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// The host's side: scenes, the frame step, keys and trigger messages. A loaded scene's scripts
    /// start at once, so that the scene is ready when its first frame begins.
    /// </summary>
    public static class Engine
    {
        public const float frame = 0.05f;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();
        internal static double now;
        internal static int? pending;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();

        public static void Register(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>Destroys the scene's objects, statics kept, and builds the new one.</summary>
        public static void Load(int index)
        {
            pending = null;
            if (!scenes.TryGetValue(index, out var scene))
            {
                Console.WriteLine($"scene {index} is not in the build: nothing loaded");
                return;
            }
            objects.ToList().ForEach(Kill);
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.name;
            Console.WriteLine($"scene {index} {scene.name} loaded");
            scene.build();
            Begin();
        }

        /// <summary>Start, once, for each running script that has not started yet.</summary>
        static List<MonoBehaviour> Begin()
        {
            var running = Scripts().Where(s => s.gameObject.activeSelf && s.enabled).ToList();
            foreach (var script in running.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            return running;
        }

        /// <summary>One frame, with these keys down for it.</summary>
        public static void Step(params KeyCode[] down)
        {
            keys.UnionWith(down);
            Time.deltaTime = frame * Time.timeScale;
            now += Time.deltaTime;
            foreach (var script in Begin().Where(s => s.gameObject.activeSelf && s.enabled && !s.destroyed)) script.Call("Update");
            foreach (var script in Scripts())
            {
                foreach (var due in script.invokes.Where(i => i.due <= now + 1e-6).ToList())
                {
                    script.invokes.Remove(due);
                    if (due.rate > 0) script.invokes.Add((due.method, due.due + due.rate, due.rate));
                    script.Call(due.method);
                }
            }
            doomed.ForEach(Kill);
            doomed.Clear();
            keys.Clear();
            if (pending is int index) Load(index);
        }

        /// <summary>OnTriggerEnter, OnTriggerStay or OnTriggerExit to each of target's scripts.</summary>
        public static void Send(GameObject target, string message, Collider other)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
                if (!script.Call(message, other)) script.Call(message);
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }
    }
}
