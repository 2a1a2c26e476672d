// Stand-in for the Unity engine's UI, events and event system (not the engine itself): the parts
// hold their state and raise their events; nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events copy their listeners before invoking, so a listener may add or remove listeners
    /// mid-call; the UI classes only store values and raise events.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() => calls.ToArray().ForEach(c => c());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) => calls.ToArray().ForEach(c => c(arg0));
    }

    static class Each
    {
        public static void ForEach<T>(this T[] items, System.Action<T> action) => System.Array.ForEach(items, action);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
        public bool isFocused { get; private set; }
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();
        public void OnPointerClick(PointerEventData eventData) => isFocused = true;
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        /// <summary>
        /// Changing minValue or maxValue here leaves value untouched, whereas Unity's Slider clamps
        /// it again to the new range.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue);
            set => this.value = minValue + (maxValue - minValue) * value;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
