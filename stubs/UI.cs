// Stand-in for UGUI (Button, Slider, Image), UnityEvents, the pointer event interfaces and
// TextMeshPro's text.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) { call(); } }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) { call(arg0); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // The pointer data is empty and never checked, so any click counts, while UGUI's
            // Button responds only to the left button.
            if (isActiveAndEnabled && interactable) { onClick.Invoke(); }
        }
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>Clamped to min..max; listeners hear only a change.</summary>
        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) { return; }
                current = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public void SetValueWithoutNotify(float input) => current = Mathf.Clamp(input, minValue, maxValue);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UIElements
{
    // CameraFollow_Script imports this namespace and uses none of its types.
    internal static class Unused { }
}

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
