/*
 * Mute toggle whose on and off objects mirror AudioMixerController.SoundIsMuted. Clicking plays
 * the interaction sound, toggles sound and refreshes; SoundMuteChangedMessage also triggers a
 * refresh, keeping it in step with other toggles.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.UI
{
	public sealed class VoiceButton : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private GameObject _onState = null;

		[SerializeField]
		private GameObject _offState = null;

		private void Awake()
		{
			// Matches the icons to the current mute flag before any message arrives.
			UpdateView();

			MessageSystem.AddListener<SoundMuteChangedMessage>(OnSoundMuteChanged);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<SoundMuteChangedMessage>(OnSoundMuteChanged);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			AudioSourcePool.PlayUserInteraction();
			MonoSingleton<AudioMixerController>.Instance.ToggleSound();
			// Refreshes directly rather than waiting for a mute message.
			UpdateView();
		}

		private void OnSoundMuteChanged(SoundMuteChangedMessage message, object sender)
		{
			UpdateView();
		}

		private void UpdateView()
		{
			_onState.SetActive(!MonoSingleton<AudioMixerController>.Instance.SoundIsMuted);
			_offState.SetActive(MonoSingleton<AudioMixerController>.Instance.SoundIsMuted);
		}
	}
}
