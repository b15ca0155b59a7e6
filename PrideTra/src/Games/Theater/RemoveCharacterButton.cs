/*
 * Reacts on pointer down, playing the interaction sound and broadcasting a removal message that
 * hides pose boards and lowers the next button's character count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PrideTra.Audio;
using PrideTra.Messages;

namespace PrideTra.Games.Theater
{
    public class RemoveCharacterButton : MonoBehaviour, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            AudioSourcePool.PlayUserInteraction();
            MessageSystem.BroadCastToOthers(new RemoveCharacterButtonClickedMessage(), this);
        }
    }
}
