// Stand-in for Unity's UnityEngine.EventSystems (Unity can't be had here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;

        public static EventSystem current
        {
            get => s_current != null ? s_current : null;
            set => s_current = value;
        }

        protected override void OnEnable()
        {
            if (s_current == null) s_current = this;
        }

        /// <summary>
        /// Disabling the current one leaves current null, unlike Unity, which keeps a list of
        /// enabled event systems and makes the next one current.
        /// </summary>
        protected override void OnDisable()
        {
            if (s_current == this) s_current = null;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public enum EventTriggerType { BeginDrag = 13, EndDrag = 14 }

    // The scene's event triggers: each entry's callback runs on its event, raised by the host's pointer.
    public class EventTrigger : MonoBehaviour
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }

        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == id) entry.callback.Invoke(eventData);
            }
        }
    }
}
