// A stand-in for the Unity engine: objects, components and copies of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform root = (copy as GameObject)?.transform ?? (copy as Component).transform;
            root.position = position;
            root.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Copies the whole hierarchy and the serialized fields of its components; references into
        /// the copied hierarchy point into the copy. The copy is active and keeps its local place
        /// under the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy((original as GameObject) ?? (original as Component).gameObject, map);
            // The copy is made active even when the original is inactive, whereas in Unity an
            // inactive original gives an inactive copy.
            root.active = true;
            root.transform.SetParent(parent, false);
            foreach (var (from, to) in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            object value = f.GetValue(from);
                            f.SetValue(to, value is Object o && map.TryGetValue(o, out Object copy) ? copy : value);
                        }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, children included.</summary>
        public static void Destroy(GameObject obj)
        {
            if (obj != null && !obj.gone) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in its tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        internal bool active = true, kept, gone;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(t);
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => active && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A tag that no active object carries gives null here, whereas Unity throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
    }
}
