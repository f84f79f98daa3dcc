// Stand-in for UnityEngine.Object: a destroyed object compares equal to null, Instantiate clones a
// whole hierarchy with its serialized fields, Destroy waits for the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        /// <summary>Clones the original's hierarchy under the parent; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            PlayerLoop.Deferred(() =>
            {
                GameObject root = Clone(source, parent, copies);
                foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, copies);
                }
                root.name = source.name + "(Clone)";
                root.transform.position = position;
                root.transform.rotation = rotation;
            });
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        // Serialized fields are the public or [SerializeField] ones of the game's scripts and all
        // but the [NonSerialized] ones of the engine's components.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsNotSerialized && (engine || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o)
            {
                return copies.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is IList list && (value is Array || value.GetType().IsGenericType))
            {
                IList copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object item = CopyValue(list[i], copies);
                    if (value is Array) { copy[i] = item; } else { copy.Add(item); }
                }
                return copy;
            }
            // Any other reference value, such as an instance of a [Serializable] class, ends up
            // shared by the original and the copy, whereas Unity's cloning gives the copy its own
            // instance.
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null && !PlayerLoop.doomed.Contains(obj))
            {
                PlayerLoop.doomed.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.Root.kept = true;
        }

        /// <summary>The components of type T on active objects of the scene.</summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            // The sort mode is ignored and results always come in creation order, while Unity
            // sorts by instance ID when asked for InstanceID.
            return PlayerLoop.Live().SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }
}
