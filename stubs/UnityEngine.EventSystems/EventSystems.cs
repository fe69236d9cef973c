// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer event data, the handler
// interfaces with ExecuteEvents to send a pointer event to an object, and EventTrigger.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>
    /// Built with no arguments, unlike Unity's, whose constructor takes an EventSystem.
    /// </summary>
    public class BaseEventData
    {
    }

    /// <summary>
    /// Only worldPosition here; Unity's also holds the hit object, distance and more.
    /// </summary>
    public struct RaycastResult
    {
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// The screen position of the pointer.
        /// </summary>
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

        /// <summary>
        /// Sends the event to every active and enabled component of target that handles it;
        /// false when none does.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            foreach (Component c in target.components)
                if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (T h in handlers)
                Engine.Guard(() => functor(h, eventData));
            return handlers.Count > 0;
        }
    }

    /// <summary>
    /// Six of Unity's types, numbered otherwise: Unity lists PointerEnter and PointerExit first, so
    /// PointerDown is 2 there and 0 here.
    /// </summary>
    public enum EventTriggerType
    {
        PointerDown,
        PointerUp,
        PointerClick,
        BeginDrag,
        Drag,
        EndDrag
    }

    /// <summary>
    /// Answers only these six events; Unity's EventTrigger also handles enter, exit, drop, scroll,
    /// select, submit, cancel and more.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback.Invoke(eventData);
        }

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
    }
}
