// Stand-in for Unity's UI event system (UnityEngine.EventSystems): the pointer and drag handler
// interfaces the scripts implement and the event data passed to them. It reads no input itself:
// the host builds the PointerEventData and calls the handlers.

namespace UnityEngine.EventSystems
{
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

    public class EventSystem : MonoBehaviour
    {
        // The event system in use; the host may set it.
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        // The touch's id (the mouse's left button is -1 in Unity).
        public int pointerId { get; set; }

        // Screen position in pixels.
        public Vector2 position { get; set; }

        // Screen movement since the last event.
        public Vector2 delta { get; set; }
    }
}
