// Stand-in for the Input System package: an actions asset read from its JSON, action maps and
// actions with started/canceled and ReadValue. Host side, SetValue gives an action a value that
// reaches the game at the start of the next frame. There is no mouse or gamepad.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : Object
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public static InputActionAsset FromJson(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            var asset = new InputActionAsset { name = document.RootElement.GetProperty("name").GetString() };
            foreach (JsonElement map in document.RootElement.GetProperty("maps").EnumerateArray())
            {
                var actionMap = new InputActionMap { name = map.GetProperty("name").GetString() };
                foreach (JsonElement action in map.GetProperty("actions").EnumerateArray())
                {
                    actionMap.actions.Add(new InputAction { name = action.GetProperty("name").GetString() });
                }
                asset.maps.Add(actionMap);
            }
            return asset;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            // Matches the name exactly, case included, and never an ID, where the Input System
            // also finds a map by its ID and ignores case.
            InputActionMap map = maps.Find(m => m.name == nameOrId);
            if (map == null && throwIfNotFound) { throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'"); }
            return map;
        }
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> actions = new List<InputAction>();
        public string name { get; internal set; }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action = actions.Find(a => a.name == actionNameOrId);
            if (action == null && throwIfNotFound) { throw new ArgumentException($"No action with name '{actionNameOrId}' in '{name}'"); }
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public sealed class InputAction
    {
        /// <summary>
        /// Handlers get a default, empty context, unlike the Input System's, which carries the
        /// action, its phase and its value.
        /// </summary>
        public struct CallbackContext { }

        static List<(InputAction, object)> queued = new List<(InputAction, object)>();
        object value;

        public string name { get; internal set; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, canceled;

        public void Enable() => enabled = true;

        public void Disable()
        {
            enabled = false;
            value = null;
        }

        /// <summary>
        /// A stored value of another type gives default here, while the Input System throws when
        /// the requested type does not match the action's value type.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

        /// <summary>Host side: a non-zero value starts an enabled action, zero cancels it.</summary>
        public void SetValue(object newValue) => queued.Add((this, newValue));

        internal static void Dispatch()
        {
            List<(InputAction, object)> events = queued;
            queued = new List<(InputAction, object)>();
            foreach ((InputAction action, object newValue) in events)
            {
                if (!action.enabled) { continue; }
                bool was = Actuated(action.value), now = Actuated(newValue);
                action.value = newValue;
                if (now && !was) { action.started?.Invoke(default); }
                else if (was && !now) { action.canceled?.Invoke(default); }
            }
        }

        static bool Actuated(object v) => v is Vector2 p ? p != Vector2.zero : v is float f && f != 0f;
    }

    public class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
        public bool IsActuated() => value != Vector2.zero;
    }

    public class Gamepad
    {
        public static Gamepad current => null;
        public Vector2Control rightStick = new Vector2Control();
    }

    public class Mouse
    {
        public static Mouse current => null;
        public Vector2Control position = new Vector2Control();
    }
}

namespace UnityEngine.Rendering.Universal
{
    // Stand-in for URP's 2D light: the values the scripts set and read.
    public class Light2D : Behaviour
    {
        public enum LightType { Parametric, Freeform, Sprite, Point, Global }

        public LightType lightType = LightType.Point;
        public float intensity = 1f, pointLightInnerRadius, pointLightOuterRadius = 1f;
        public Color color = Color.white;
    }
}
