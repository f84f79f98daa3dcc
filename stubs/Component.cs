// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour (life cycle and coroutines) and
// Transform (position and rotation; children follow their parent's position).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual void Activate() { }
        internal virtual void Deactivate(bool objectOff) { }
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) { return; }
                enabledSelf = value;
                if (go != null && go.Live && PlayerLoop.deferring == 0)
                {
                    if (value) { Activate(); } else { Deactivate(false); }
                }
            }
        }

        public bool isActiveAndEnabled => enabledSelf && go != null && go.Live;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.Send(this, "Awake");
            }
            if (isActiveAndEnabled && !onEnabled)
            {
                onEnabled = true;
                PlayerLoop.Send(this, "OnEnable");
            }
        }

        internal override void Deactivate(bool objectOff)
        {
            if (objectOff) { StopAllCoroutines(); }
            if (onEnabled)
            {
                onEnabled = false;
                PlayerLoop.Send(this, "OnDisable");
            }
        }

        /// <summary>Runs the routine to its first yield now; the player loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) { return; }
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine routine in coroutines) { routine.done = true; }
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal bool done;
        internal double resumeAt;
        internal int steppedFrame;

        internal Coroutine(IEnumerator routine) { routines.Push(routine); }

        /// <summary>Runs until the next yield: null waits a frame, WaitForSeconds waits scaled
        /// time, and a yielded IEnumerator runs nested to its end.</summary>
        internal void Step()
        {
            steppedFrame = PlayerLoop.frame;
            while (!done && routines.Count > 0)
            {
                IEnumerator top = routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; routines.Clear(); }
                if (done) { return; }
                if (!more) { routines.Pop(); continue; }
                if (top.Current is IEnumerator nested) { routines.Push(nested); continue; }
                resumeAt = top.Current is WaitForSeconds wait ? Time.timeD + wait.seconds : 0;
                return;
            }
            done = true;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Here a child's world position is only its parent's position plus localPosition.
            // Unity also applies the parent's rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>Keeps the world position, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Scale is ignored here, unlike Unity, whose TransformPoint also applies the transform's
        /// scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

        /// <summary>
        /// Always the identity matrix in this stub, whereas Unity returns the transform's actual
        /// position, rotation and scale.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.identity;
    }
}
