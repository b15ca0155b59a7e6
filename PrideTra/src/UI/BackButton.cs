/*
 * Plays the interaction sound on click, then broadcasts a button-press message to all listeners
 * and a back-click message to listeners other than this button.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra.UI {
    /// <summary>
    /// Back button for user interface navigation
    /// </summary>
    public sealed class BackButton : BaseButton {
        public override void OnPointerClick(PointerEventData eventData) {
            AudioSourcePool.PlayUserInteraction();

            MessageSystem.BroadCastToAll(new ButtonPressedMessage(), this);
            MessageSystem.BroadCastToOthers(new BackButtonClickedMessage(), this);
        }
    }
}
