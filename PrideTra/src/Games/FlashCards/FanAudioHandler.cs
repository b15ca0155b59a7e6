/*
 * Plays a 3D sound from this object's required AudioSource when a game speed is chosen. A
 * coroutine polls isPlaying every frame and destroys the whole GameObject once playback stops.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	[RequireComponent(typeof(AudioSource))]
	public sealed class FanAudioHandler : MonoBehaviour
	{
		[SerializeField] private AudioClip _gameSpeedChosenClip;
		[SerializeField, Range(0f, 1f)] private float _gameSpeedChosenVolume;

		private AudioSource _source;

		private void Awake()
		{
			_source = GetComponent<AudioSource>();

			MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
		}

		private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
		{
			StartCoroutine(DoPlay3DAudioSource(_gameSpeedChosenClip, _gameSpeedChosenVolume));
		}

		private IEnumerator DoPlay3DAudioSource(AudioClip clip, float volume)
		{
			// A full spatial blend makes the sound entirely 3D, so its position relative to the
			// listener affects what is heard.
			_source.spatialBlend = 1f;
			_source.clip = clip;
			_source.volume = volume;
			_source.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.EffectGroup;
			_source.loop = false;
			_source.Play();

			while (_source.isPlaying)
			{
				yield return null;
			}

			// This destroys the GameObject, not just this component, and that runs OnDestroy,
			// which removes the listener.
			Destroy(gameObject);
		}
	}
}
