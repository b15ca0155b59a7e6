/*
 * Lets the player drag a rider sideways with the pointer through the EventSystem drag callbacks,
 * and announces the start and end of each drag on the message bus. IsEnabled gates all three
 * callbacks. Turning it off mid-drag clears IsDragging, so later drag events stop moving the
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace {
	[RequireComponent(typeof(Collider))]
	public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		public bool IsDragging { get; private set; }

		private bool _isEnabled;

		public bool IsEnabled {
			get { return _isEnabled; }
			set {
				_isEnabled = value;
				if(!value && IsDragging) {
					IsDragging = false;
				}
			}
		}

		public void OnBeginDrag(PointerEventData eventData) {
			if(IsEnabled) {
				IsDragging = true;
				MessageSystem.BroadCastToAll<DragStartedMessage>(new DragStartedMessage(), this);
			}
		}

		public void OnDrag(PointerEventData eventData) {
			if(IsEnabled && IsDragging) {
				Ray ray = eventData.pressEventCamera.ScreenPointToRay(eventData.position);
				var dist = 0f;
				// Projects the pointer onto a plane through the object that faces along the z
				// axis, then keeps the old y and z so only x follows the pointer.
				new Plane(-Vector3.forward, transform.position).Raycast(ray, out dist);
				var pos = ray.origin + ray.direction * dist;
				pos.y = transform.position.y;
				pos.z = transform.position.z;
				transform.position = pos;
			}
		}

		public void OnEndDrag(PointerEventData eventData) {
			// If the object is disabled before the drag ends, no DragEndedMessage is sent for that
			// drag.
			if(IsEnabled) {
				IsDragging = false;
				MessageSystem.BroadCastToAll<DragEndedMessage>(new DragEndedMessage(), this);
			}
		}
	}
}
