// Stand-in for Unity's UnityEngine.EventSystems: pointer data and the handler interfaces. A host
// calls the handlers, as the event system would.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData _eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData _eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData _eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData _eventData);
    }
}
