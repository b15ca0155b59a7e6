/*
 * Handles a press on this object. Unless the mouse is being dragged, it plays the interaction
 * sound, hides itself and broadcasts ContinueClickedMessage, which ContinueFlag uses to fold away.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class ContinueButton : MonoBehaviour, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!Mouse.IsDragging)
            {
                AudioSourcePool.PlayUserInteraction();
                gameObject.SetActive(false);
                MessageSystem.BroadCastToOthers(new ContinueClickedMessage(), this);
            }
        }
    }
}
