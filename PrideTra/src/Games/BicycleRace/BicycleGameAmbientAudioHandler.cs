/*
 * Plays the race's two looping ambient sounds. A background loop starts silent in Awake and fades
 * in when the game starts. A sprint loop starts at its set volume when the final arch is passed
 * and fades out when the sprint ends. Both AudioSources are added to this game object at run time
 * and set up through AudioSourceData. The fade coroutine relies on OnFinalArchPassed having
 * created the sprint source first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace {
	public sealed class BicycleGameAmbientAudioHandler : MonoBehaviour {
		[SerializeField] private float _bgLoopVolume = 0.65f;
		[SerializeField] private float _sprintLoopVolume = 0.44f;

		[SerializeField] private AudioClip _bgLoopClip;
		[SerializeField] private AudioClip _sprintLoopClip;

		private AudioSource _bgLoopSource;
		private AudioSource _sprintSource;

		private void Awake() {
			_bgLoopSource = gameObject.AddComponent<AudioSource>();
			var bgLoopData = new AudioSourceData();
			bgLoopData.SetToMB20Effect();
			bgLoopData.loop = true;
			bgLoopData.clip = _bgLoopClip;
			// The background source already plays from Awake at volume zero, so the game-start
			// handler only has to raise the volume and never restarts the clip.
			bgLoopData.volume = 0f;
			bgLoopData.Apply(_bgLoopSource);
			_bgLoopSource.Play();

			MessageSystem.AddListener<GameStartedMessage>(OnGameStarted);
			MessageSystem.AddListener<FinalArchPassedMessage>(OnFinalArchPassed);
			MessageSystem.AddListener<SprintFinishedMessage>(OnSprintFinished);
		}

		private void OnDestroy() {
			MessageSystem.RemoveListener<GameStartedMessage>(OnGameStarted);
			MessageSystem.RemoveListener<FinalArchPassedMessage>(OnFinalArchPassed);
			MessageSystem.RemoveListener<SprintFinishedMessage>(OnSprintFinished);
		}

		private void OnGameStarted(GameStartedMessage message, object sender) {
			// Tweens from the live volume to _bgLoopVolume over 1.5 seconds, for example from 0 to
			// 0.65.
			DG.Tweening.DOTween.To(() => _bgLoopSource.volume, t => _bgLoopSource.volume = t, _bgLoopVolume, 1.5f);
		}

		private void OnFinalArchPassed(FinalArchPassedMessage message, object sender) {
			_sprintSource = gameObject.AddComponent<AudioSource>();
			var sprintLoopData = new AudioSourceData();
			sprintLoopData.SetToMB20Effect();
			sprintLoopData.loop = true;
			sprintLoopData.clip = _sprintLoopClip;
			sprintLoopData.volume = _sprintLoopVolume;
			sprintLoopData.Apply(_sprintSource);
			_sprintSource.Play();
		}

		private void OnSprintFinished(SprintFinishedMessage message, object sender) {
			// Without an earlier final arch there is no sprint source, so nothing is faded.
			if(_sprintSource != null) {
				StartCoroutine(DoFadeOutSprintSource());
			}
		}

		private IEnumerator DoFadeOutSprintSource() {
			var startTime = Time.time;
			var duration = 2f;
			var timeElapsed = Time.time - startTime;

			while(timeElapsed < duration) {
				// The fade is linear and scales the configured sprint volume, not the current one:
				// one second into the two-second fade gives 0.5 * 0.44 = 0.22.
				var volumePercentage = 1f - (timeElapsed / duration);
				_sprintSource.volume = volumePercentage * _sprintLoopVolume;
				yield return null;
				timeElapsed = Time.time - startTime;
			}

			// Destroys only the AudioSource component; the game object and the background source
			// on it stay.
			Destroy(_sprintSource);
		}
	}
}
