// Stand-in for the Unity engine's Object, GameObject and their scene: a plain hierarchy of objects
// that sends Unity's messages (Awake, OnEnable, OnDisable, OnDestroy) by reflection. It renders nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool IsDestroyed { get { return false; } }

        // "if (item)": false for null or destroyed objects.
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.IsDestroyed;
        }

        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null || go.destroyed) return;
            if (go.activeInHierarchy) go.OnActiveChanged(false);
            go.SendDestroy();
            go.transform.Detach();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public string name { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal override bool IsDestroyed { get { return destroyed; } }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) OnActiveChanged(value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) component.OnActiveChanged(true);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Like Unity's, these look at this object and its children, active ones only.
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return ActiveTree().SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        // An active object by name; a path such as "Map/LevelsMap" walks from a root object.
        public static GameObject Find(string name)
        {
            string[] path = name.Split(new[] { '/' }, 2);
            if (path.Length == 1)
                return ActiveScene().FirstOrDefault(go => go.name == name);
            foreach (GameObject root in roots.ToArray())
            {
                Transform found = root.name == path[0] ? root.transform.Find(path[1]) : null;
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        // Every active object of the scene, depth first from each root.
        internal static IEnumerable<GameObject> ActiveScene()
        {
            return roots.ToArray().SelectMany(root => root.ActiveTree());
        }

        // This object and its descendants, depth first, while they are active in the hierarchy.
        internal IEnumerable<GameObject> ActiveTree()
        {
            if (!activeInHierarchy) return Enumerable.Empty<GameObject>();
            return new[] { this }.Concat(transform.children.ToArray().SelectMany(child => child.gameObject.ActiveTree()));
        }

        internal void OnActiveChanged(bool active)
        {
            foreach (Component component in components.ToArray())
                component.OnActiveChanged(active);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.OnActiveChanged(active);
        }

        internal void SendDestroy()
        {
            destroyed = true;
            foreach (Component component in components.ToArray())
                if (component.awoken) component.Send("OnDestroy");
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.SendDestroy();
        }
    }
}
