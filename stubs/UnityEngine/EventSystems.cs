// Stand-in for Unity's event system (UnityEngine.EventSystems): the pointer handler interfaces and
// their event data. Plain: nothing raycasts or sends pointer events by itself.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            if (current == null)
                current = this;
        }

        void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }

    /// <summary>
    /// Nothing can set these properties, so they keep their defaults; in Unity, the input module
    /// fills them in for each pointer event.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position { get; }

        public Camera pressEventCamera { get; }

        public RaycastResult pointerCurrentRaycast { get; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; }

        public Vector3 worldPosition;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
