// Stand-in for the rest of UnityEngine that the scripts use: Debug, Application, Animator, audio
// (silent clips; each sound prints one line), Camera, Sprite placeholders, editor-only Gizmos and
// the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message + " (" + context + ")");
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting in this stub; in a Unity player, Quit also shuts the application
        /// down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// Any name is stored here; Unity's Animator knows only the parameters defined in its
        /// controller.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip whose length is samples / frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] double playingUntil = -1;

        public bool isPlaying => playingUntil >= 0 && (loop || Time.unscaledTimeD < playingUntil);

        public void Play()
        {
            if (clip == null) { return; }
            playingUntil = Time.unscaledTimeD + clip.length;
            Console.WriteLine($"[sound] {name} plays {clip.name} at volume {volume:0.##}{(loop ? ", looping" : "")}");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine($"[sound] {name} plays {clip.name} at volume {volume * volumeScale:0.##}");
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        /// <summary>The host has no screen: screen points are world points.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Sprite : Object
    {
        /// <summary>Host side: a blank placeholder with a name.</summary>
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Gizmos draw only in the editor: here they do nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class MinAttribute : Attribute { public MinAttribute(float min) { } }

    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    /// <summary>
    /// Has no effect in this stub, while in Unity, adding a component whose class carries it also
    /// adds the required component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Host side: the build settings' list of scenes and their builders.</summary>
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // Unloading and building happen within this call, while Unity's LoadScene completes
            // only in the next frame.
            PlayerLoop.Flush();
            foreach (GameObject go in PlayerLoop.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                PlayerLoop.DestroyNow(go);
            }
            PlayerLoop.Deferred(build);
            PlayerLoop.Flush();
        }
    }
}
