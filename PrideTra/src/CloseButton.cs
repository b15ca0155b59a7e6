/*
 * On click, plays the interaction sound, sends a generic button-pressed message to all listeners,
 * and sends a close message to every listener except itself.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra
{
	public class CloseButton : BaseButton
	{
		public override void OnPointerClick(PointerEventData eventData)
		{
			AudioSourcePool.PlayUserInteraction();
			MessageSystem.BroadCastToAll(new ButtonPressedMessage(), this);
			MessageSystem.BroadCastToOthers(new CloseButtonClickedMessage(), this);
		}
	}
}
