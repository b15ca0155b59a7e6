using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Theater
{
    /// <summary>
    /// Drags an object horizontally under the pointer; y and z stay fixed.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        #region Public Methods
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Disabled objects ignore drags entirely and send no drag messages.
            if (IsEnabled)
            {
                IsDragging = true;
                MessageSystem.BroadCastToAll(new DragStartedMessage(), this);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (IsEnabled && IsDragging)
            {
                Ray ray = eventData.pressEventCamera.ScreenPointToRay(eventData.position); //Gets the mouse position in 3D space
                // The plane passes through the object's current position, so it stays at its
                // depth.
                Plane plane = new Plane(-Vector3.forward, transform.position); //Creates a world-space plane on which the object will be dragged. In this case it's facing the camera 
                float raycastDistance; //Stores the distance at which the ray intersects the plane 
                plane.Raycast(ray, out raycastDistance); //Calculates the raycastDistance based on the ray and plane intersect
                Vector3 newPosition = ray.origin + ray.direction * raycastDistance; //The initial location plus a vector3 representing direction times the distance gives the intersection point in world-space

                // Only x follows the pointer, keeping the object on its row.
                newPosition.y = transform.position.y;
                newPosition.z = transform.position.z;

                transform.position = newPosition; //Changes the position to the intersection
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            {
                // A drag that ends after disabling sends no DragEnded message.
                if (IsEnabled)
                {
                    IsDragging = false;
                    MessageSystem.BroadCastToAll(new DragEndedMessage(), this);
                }
            }
        }
        #endregion

        #region Properties
        public bool IsDragging { get; private set; }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set 
            { 
                _isEnabled = value; 
                
                // Disabling mid-drag stops the drag at once, so further OnDrag calls do nothing.
                if(!value && IsDragging)
                {
                    IsDragging = false;
                }
            }
        }
        #endregion
    }
}
