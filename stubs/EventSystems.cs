// Stand-in for UnityEngine.EventSystems: EventSystem, EventTrigger, event data and the pointer handler interfaces (Unity is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        // Stub-only: whether the pointer is over a UI element (set by the start).
        public static bool pointerOverUI;

        /// <summary>
        /// Returns the flag set from outside, whereas Unity's EventSystem checks where the pointer
        /// actually is.
        /// </summary>
        public bool IsPointerOverGameObject() => pointerOverUI;

        internal override void OnWake() => current = this;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16,
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> entries;

        public List<Entry> triggers
        {
            get => entries ??= new List<Entry>();
            set => entries = value;
        }

        // Entries are copied with their event types; runtime listeners are not (as in Unity).
        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            triggers = new List<Entry>();
            foreach (Entry e in ((EventTrigger)source).triggers) triggers.Add(new Entry { eventID = e.eventID });
        }
    }
}
