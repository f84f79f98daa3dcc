// Stand-in for the Unity player's loop and clock: the scene's objects in creation order, the life
// cycle messages, frames of 1/60 s with fixed steps of 0.02 s of scaled time, coroutines, and
// destruction at the end of each frame. Run is the host's call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 60f, FixedTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int deferring, frame;
        static readonly List<GameObject> created = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double fixedBehind;

        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.Live).ToList();

        static MonoBehaviour[] Behaviours() => Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None);

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            if (deferring > 0) { created.Add(go); }
        }

        /// <summary>Awake and OnEnable wait until the build is done, then run for every active
        /// object in creation order.</summary>
        internal static void Deferred(Action build)
        {
            deferring++;
            try { build(); } finally { deferring--; }
            if (deferring > 0) { return; }
            GameObject[] batch = created.ToArray();
            created.Clear();
            foreach (GameObject go in batch.Where(g => g.Live))
            {
                foreach (Component component in go.components.ToArray()) { component.Activate(); }
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component component in go.components.ToArray()) { component.Activate(); }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) { Activate(child.gameObject); }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go.components.ToArray()) { component.Deactivate(true); }
            foreach (Transform child in go.transform.children.ToArray()) { Deactivate(child.gameObject); }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try { method?.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Host side: plays the given seconds of unscaled time, a frame at a time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) { Frame(); }
        }

        static void Frame()
        {
            frame++;
            double scaled = FrameTime * (double)Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTimeD += FrameTime;
            Time.timeD += scaled;
            Time.deltaTime = (float)scaled;
            InputSystem.InputAction.Dispatch();
            // Unlike Unity's maximum allowed timestep, nothing caps how many fixed steps one frame
            // may run; at timeScale 1 a 1/60 s frame runs zero or one of them.
            for (fixedBehind += scaled; fixedBehind >= FixedTime - 1e-6; fixedBehind -= FixedTime)
            {
                Time.deltaTime = FixedTime;
                Call("FixedUpdate");
                Physics2D.Simulate(FixedTime);
            }
            Time.deltaTime = (float)scaled;
            // No LateUpdate pass follows, so a script's LateUpdate never runs here, unlike in
            // Unity's loop.
            Call("Update");
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (Coroutine routine in behaviour.coroutines.ToArray())
                {
                    if (!routine.done && routine.steppedFrame < frame && Time.timeD >= routine.resumeAt - 1e-6) { routine.Step(); }
                }
                behaviour.coroutines.RemoveAll(r => r.done);
            }
            Flush();
        }

        // Start runs once, before the script's first FixedUpdate or Update.
        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.onEnabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.onEnabled) { Send(behaviour, message); }
            }
        }

        internal static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) { return; }
            if (target is GameObject go)
            {
                if (go.Live) { Deactivate(go); }
                foreach (Transform child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component component in go.components) { component.destroyed = true; }
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                if (component.gameObject.Live) { component.Deactivate(true); }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }
    }
}
