/*
 * Forwards a pointer press on this visual to the PushableDeco that added it, passing the raycast
 * hit point and its own GameObject, after playing the interaction sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Audio;

namespace PrideTra
{
    public class PushableVisual : MonoBehaviour, IPointerDownHandler
    {
        private PushableDeco _parent;

        public void SetParent(PushableDeco parent)
        {
            _parent = parent;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            AudioSourcePool.PlayUserInteraction();
            _parent.VisualClicked(eventData.pointerCurrentRaycast.worldPosition, gameObject);
        }
    }
}
