// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't be had here. It holds
// only what the scripts call, plus Engine: the small runtime (scene objects, life cycle, frames,
// coroutines, triggers, log) that the host drives. Nothing is drawn; the host prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { A, Escape }
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0)
        {
            // A delay of 0 removes at once in this stub, unlike Unity, which destroys at the end
            // of the frame.
            if (t > 0) Engine.destroyAt.Add((obj, Time.time + t));
            else obj.Remove();
        }
        internal virtual void Remove() { destroyed = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. Unlike Unity, no OnEnable or OnDisable is sent, and a first
        /// activation gets Awake when the next frame starts, not during this call.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>Calls the method, public or not, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                var method = behaviour.GetType().GetMethod(methodName, Engine.AnyInstance);
                if (method == null) continue;
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Engine.Log("SendMessage " + methodName + " has no receiver");
        }
        internal override void Remove()
        {
            base.Remove();
            Engine.objects.Remove(this);
            foreach (Transform child in transform) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
        /// <summary>
        /// The options argument is ignored here, unlike Unity, where RequireReceiver reports a
        /// missing receiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        internal override void Remove() { base.Remove(); gameObject.components.Remove(this); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Vector3 position
        {
            // Parent scale is left out, unlike Unity, whose position also scales by the parents'
            // localScale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
        /// <summary>The angle is in radians.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle) =>
            localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Moves straight towards target by at most distance, facing the way it goes.</summary>
        internal void MoveTowards(Vector3 target, float distance)
        {
            Vector3 way = target - position;
            if (distance <= 0 || way.magnitude == 0) return;
            rotation = Quaternion.LookRotation(way);
            position = way.magnitude <= distance ? target : position + way.normalized * distance;
        }
    }

    public static class Time
    {
        /// <summary>The fixed length of a frame, in seconds.</summary>
        public const float step = 0.02f;
        public static float timeScale = 1;
        /// <summary>
        /// Set each frame to Time.step times timeScale, unlike Unity's measured frame time: 0.02 at
        /// scale 1, and 0 when timeScale is 0.
        /// </summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled time since the start; WaitForSeconds and delayed Destroy use it.</summary>
        internal static double time;
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool rightButtonDown;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only the right button can read as pressed here, while Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 1 && rightButtonDown;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.nextLevel = index;
        /// <summary>
        /// Sets a flag only. The current frame still runs to its end, and the host reads no more
        /// commands.
        /// </summary>
        public static void Quit() { Engine.Log("quit"); Engine.quit = true; }
        public static void OpenURL(string url) => Engine.Log("open " + url);
    }

    /// <summary>Kept as key=value lines in a text file in the working directory.</summary>
    public static class PlayerPrefs
    {
        public const string file = "playerprefs.txt";

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            // Each SetInt rewrites the file at once, while Unity keeps changes in memory until
            // Save or quit.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
        static Dictionary<string, int> Read() => !File.Exists(file) ? new Dictionary<string, int>()
            : File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max itself never comes back, unlike Unity's float Range,
        /// which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        // As Unity's: no error when max is below min.
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle / Mathf.Rad2Deg / 2;
            Vector3 a = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }
        /// <summary>Turns about up, then pitches: no roll, as with Unity's default up vector.</summary>
        public static Quaternion LookRotation(Vector3 forward) =>
            AngleAxis((float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, Vector3.up)
            * AngleAxis(-(float)Math.Asin(forward.normalized.y) * Mathf.Rad2Deg, Vector3.right);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            double theta = Math.Acos(Math.Min(dot, 1)), sin = Math.Sin(theta);
            float wa = sin < 1e-4 ? 1 - t : (float)(Math.Sin((1 - t) * theta) / sin);
            float wb = sin < 1e-4 ? t : (float)(Math.Sin(t * theta) / sin);
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame { }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string lastTrigger { get; private set; }
        /// <summary>
        /// Only the last trigger name is kept, and no state machine runs, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
    }
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Nothing plays; the clip name goes to the engine log.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Engine.Log("sound: " + clip.name);
    }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public static class AudioListener { public static float volume = 1; }
    public static class RenderSettings { public static float fogDensity; }
    public class Camera : Behaviour { public float fieldOfView = 60; }

    public class Collider : Component { public bool isTrigger; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }
    public static class Physics
    {
        /// <summary>The nearest sphere collider (triggers aside) that the ray enters.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (var sphere in Engine.Active<SphereCollider>(s => !s.isTrigger))
            {
                Vector3 toCenter = sphere.transform.position - origin;
                float along = Vector3.Dot(toCenter, direction);
                float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                if (miss > sphere.radius * sphere.radius) continue;
                float distance = along - (float)Math.Sqrt(sphere.radius * sphere.radius - miss);
                if (distance >= 0 && distance < hitInfo.distance) hitInfo = new RaycastHit { collider = sphere, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Moves its object straight towards the destination at speed while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;
        public void SetDestination(Vector3 target) => destination = target;
        void Update()
        {
            // Heads straight at the point and stops on it, with no path, acceleration or stopping
            // distance as Unity's agent has.
            if (destination != null) transform.MoveTowards(destination.Value, speed * Time.deltaTime);
        }
    }

    /// <summary>The runtime the host drives: the loaded scene's objects and the frame loop.</summary>
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal class Routine
        {
            public Behaviour owner;
            public IEnumerator routine;
            public string name;
            public int frame;
            public double until;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<(Object obj, double at)> destroyAt = new List<(Object, double)>();
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        internal static int nextLevel = -1;

        /// <summary>Builds scene n and gives its name; the host sets it.</summary>
        public static Func<int, string> scenes;
        public static bool quit;
        /// <summary>What the engine reports: sounds, addresses opened, ads, scene loads.</summary>
        public static readonly List<string> log = new List<string>();

        public static void Log(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static List<T> Active<T>(Func<T, bool> filter = null) => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<T>()).Where(filter ?? (_ => true)).ToList();

        /// <summary>Drops the scene's objects, builds scene level, then wakes and starts it.</summary>
        public static void Load(int level)
        {
            objects.Clear();
            coroutines.Clear();
            destroyAt.Clear();
            touching.Clear();
            nextLevel = -1;
            Application.loadedLevel = level;
            Log("scene " + level + ": " + scenes(level));
            Wake();
        }

        /// <summary>Awake for every behaviour on an active object, then Start for the enabled ones.</summary>
        static void Wake()
        {
            List<Behaviour> list;
            while ((list = Active<Behaviour>(b => !b.awoken)).Count > 0)
                foreach (var b in list) { b.awoken = true; Call(b, "Awake"); }
            while ((list = Active<Behaviour>(b => b.enabled && !b.started)).Count > 0)
                foreach (var b in list)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.step * Time.timeScale;
            Time.time += Time.deltaTime;
            Wake();
            foreach (var b in Active<Behaviour>(b => b.started))
                if (Live(b) && b.enabled) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!Live(c.owner)) coroutines.Remove(c);
                else if (coroutines.Contains(c) && frame >= c.frame && Time.time >= c.until - 1e-6) Step(c);
            }
            foreach (var d in destroyAt.Where(d => Time.time >= d.at - 1e-6).ToList())
            {
                destroyAt.Remove(d);
                d.obj.Remove();
            }
            Triggers();
            Input.keysUp.Clear();
            Input.keysUp.UnionWith(Input.keysDown);
            Input.keysDown.Clear();
            Input.rightButtonDown = false;
            if (nextLevel >= 0) Load(nextLevel);
        }

        static bool Live(Behaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        internal static object Call(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
            return method?.Invoke(target, null);
        }

        /// <summary>Runs the routine to its first yield at once, as Unity does.</summary>
        internal static void StartCoroutine(Behaviour owner, IEnumerator routine, string name)
        {
            var c = new Routine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
        }

        static void Step(Routine c)
        {
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.frame = frame + (c.routine.Current is WaitForEndOfFrame ? 0 : 1);
            c.until = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>OnTriggerEnter/OnTriggerExit to both objects when a sphere starts or stops
        /// overlapping a trigger sphere.</summary>
        static void Triggers()
        {
            // Any two spheres raise trigger messages here, while Unity also needs a Rigidbody on
            // one of them.
            var spheres = Active<SphereCollider>();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            foreach (var trigger in spheres.Where(s => s.isTrigger))
                foreach (var other in spheres)
                    if (other != trigger && Vector3.Distance(trigger.transform.position, other.transform.position) < trigger.radius + other.radius)
                        now.Add((trigger, other));
            Send("OnTriggerEnter", now.Except(touching));
            Send("OnTriggerExit", touching.Except(now));
            touching = now;
        }
        static void Send(string message, IEnumerable<(SphereCollider, SphereCollider)> pairs)
        {
            foreach (var (a, b) in pairs.ToList())
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour { }
    public class Image : MonoBehaviour { public Sprite sprite; }
}
