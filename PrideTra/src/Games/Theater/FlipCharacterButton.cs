/*
 * On a pointer press, plays the shared interaction sound and broadcasts
 * FlipCharacterButtonClickedMessage to all listeners.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Theater
{
    public sealed class FlipCharacterButton : MonoBehaviour, IPointerDownHandler
    {
        #region Public Methods
        //Unity base types
        public void OnPointerDown(PointerEventData eventData)
        {
            AudioSourcePool.PlayUserInteraction();
            MessageSystem.BroadCastToAll(new FlipCharacterButtonClickedMessage(), this);
        }
        #endregion
    }
}
