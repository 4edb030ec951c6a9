// A stand-in for the Unity engine: the frame that the host runs, time, input, triggers and rays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host calls: it builds scene 0, then runs one frame at a time.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        internal static int scene, next;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Action<int> build;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Clears everything and builds scene 0; buildScene builds the scene of each index.</summary>
        public static void Begin(Action<int> buildScene)
        {
            objects.Clear();
            Time.time = 0;
            Input.held.Clear();
            build = buildScene;
            Load(0);
        }

        public static void Frame(float deltaTime, Vector3 mousePosition, params KeyCode[] held)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            Input.mousePosition = mousePosition;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Call("Start");
            Call("Update");
            Call("LateUpdate");
            // What was made during the frame starts before it can touch anything.
            Call("Start");
            Triggers();
            foreach (GameObject o in doomed)
                Remove(o);
            doomed.Clear();
            objects.RemoveAll(o => o.gone);
            if (next >= 0)
                Load(next);
        }

        static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Remove(o);
            objects.RemoveAll(o => o.gone);
            scene = index;
            next = -1;
            build(index);
        }

        static void Remove(GameObject o)
        {
            o.transform.parent?.children.Remove(o.transform);
            Mark(o);
        }

        static void Mark(GameObject o)
        {
            o.gone = true;
            foreach (Transform child in o.transform.children)
                Mark(child.gameObject);
        }

        /// <summary>
        /// Start goes to behaviours that have not started, the others to those that have; Awake goes
        /// to all of the new ones before any of them starts.
        /// </summary>
        static void Call(string method)
        {
            MonoBehaviour[] due = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started == (method != "Start")).ToArray();
            // Awake is sent only here, just before a behaviour's first Start and only once its
            // object is active. Unity sends Awake as soon as an active object is created, for
            // example inside AddComponent or Instantiate.
            if (method == "Start")
                foreach (MonoBehaviour b in due.Where(b => !b.awake))
                {
                    b.awake = true;
                    Send(b, "Awake");
                }
            foreach (MonoBehaviour b in due)
                if (b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, method);
                }
        }

        static void Triggers()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]) && now.Add((all[i], all[j])) && !touching.Contains((all[i], all[j])))
                    {
                        Enter(all[i], all[j]);
                        Enter(all[j], all[i]);
                    }
            touching = now;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(b, "OnTriggerEnter", other);
        }

        /// <summary>As in the engine, a script's exception is logged and the frame goes on.</summary>
        static void Send(Component c, string method, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
                methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Space, A, D, S, W, Mouse0, Mouse1 }

    /// <summary>"Fire1" is the left mouse button and "Jump" the space key.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => held.Contains(Key(buttonName)) && !before.Contains(Key(buttonName));
        public static bool GetButtonUp(string buttonName) => !held.Contains(Key(buttonName)) && before.Contains(Key(buttonName));

        /// <summary>
        /// Every button name except Jump is read as the left mouse button here, whereas Unity
        /// throws for a name that is not set up in its input manager.
        /// </summary>
        static KeyCode Key(string buttonName) => buttonName == "Jump" ? KeyCode.Space : KeyCode.Mouse0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract (Vector3 min, Vector3 max) Box { get; }

        internal bool Overlaps(Collider other)
        {
            var (a, b) = (Box, other.Box);
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || b.min[i] >= a.max[i])
                    return false;
            return true;
        }

        /// <summary>Where the ray enters the box, by the slab method.</summary>
        internal bool Hit(Ray ray, out float distance)
        {
            var (min, max) = Box;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (MathF.Abs(d) < 1e-6f)
                {
                    if (o < min[i] || o > max[i])
                        far = -1;
                    continue;
                }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    /// <summary>An axis-aligned box round the object's position, scaled with it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return (transform.position - half, transform.position + half);
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest collider along the ray within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            // A box that the ray starts inside is hit at distance 0 here, whereas Unity's
            // Physics.Raycast does not detect colliders that contain the ray's origin.
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Hit(ray, out float d) && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            return hitInfo.collider != null;
        }
    }
}
