/*
 * On click, plays the interaction sound, then broadcasts a generic button-pressed message and a
 * sound-button message to all listeners, itself included.
 */
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra
{
	public sealed class SoundButton : BaseButton
	{		
		public override void OnPointerClick(PointerEventData eventData)
		{
			AudioSourcePool.PlayUserInteraction();
			MessageSystem.BroadCastToAll(new ButtonPressedMessage(), this);
			MessageSystem.BroadCastToAll(new SoundButtonPressedMessage(), this);
		}
	}
}
