/*
 * When clicked, plays the shared interaction sound, then broadcasts a generic button-press message
 * and a help-specific one, with this button as sender.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games
{
	public sealed class HelpButton : BaseButton
	{
		public override void OnPointerClick(PointerEventData eventData)
		{
            AudioSourcePool.PlayUserInteraction();
            MessageSystem.BroadCastToAll(new ButtonPressedMessage(), this);
			MessageSystem.BroadCastToAll(new HelpButtonClickedMessage(), this);
		}
	}
}
