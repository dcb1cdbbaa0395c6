/*
 * Stand-in for Unity: UI components, events and the event trigger, plain, with the members the
 * game, its start and the example use. Nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
        public Font font;
        public Color color = Color.black;
        public TextAnchor alignment;
        public bool resizeTextForBestFit;
    }

    // Value from 0 to 1; a change is handed to onValueChanged.
    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float next = System.Math.Clamp(value, 0f, 1f);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class LayoutElement : Component
    {
        public float minWidth, minHeight;
        public int layoutPriority;
    }

    public class HorizontalLayoutGroup : Component
    {
        public bool childControlWidth, childControlHeight;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the two pointer events exist here; Unity's enum also has drag, drop, scroll, select and
    /// other events.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    // Hands a press or release of its object to the callbacks that the scene gave it.
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers) if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
    }
}
