// Stand-in for UnityEngine.GameObject: components, activation, layer, tag and the scene lookups.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        /// <summary>Host side: a prefab asset never runs and is not in the scene.</summary>
        public bool isPrefab;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            PlayerLoop.Created(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool Live => !destroyed && activeInHierarchy && !Root.isPrefab;

        internal Component Attach(Component component)
        {
            component.go = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Attach(new T());
            if (PlayerLoop.deferring == 0 && Live)
            {
                component.Activate();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) { return found; }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (active == value) { return; }
            bool was = Live;
            active = value;
            if (PlayerLoop.deferring > 0) { return; }
            if (was && !Live) { PlayerLoop.Deactivate(this); }
            else if (!was && Live) { PlayerLoop.Activate(this); }
        }

        /// <summary>
        /// Only whole names match here; Unity's Find also accepts a path with '/'.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.Live().FirstOrDefault(go => go.name == name);

        public static GameObject FindWithTag(string tag) => PlayerLoop.Live().FirstOrDefault(go => go.tag == tag);
    }
}
