/*
 * Slide-out panel of two buttons, effects and music, toggled by SoundButtonPressedMessage and
 * animated with DOTween on local X. While shown, a global coroutine hides it after five seconds;
 * mute changes restart that countdown, and game start or close snaps it shut instantly. _isShowing
 * and _automaticHideRoutine are shared by every path, and Hide resets both.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.Games;

namespace PrideTra.UI
{
	public sealed class UISoundSettings : MonoBehaviour
	{
		[SerializeField]
		private Transform _effectsButton = null;

		[SerializeField]
		private Transform _musicButton = null;

		private readonly float _automaticHideDelay  = 5f;
		private readonly float _buttonMoveDuration   = 0.3f;
		/// <summary>
		/// Off-screen local X used when hidden; the shown position is 0.
		/// </summary>
		private readonly float _buttonXPosition     = 384f;

		private bool _isShowing                     = false;
		private Coroutine _automaticHideRoutine     = null;

		private void Awake()
		{
			// Starts hidden, placed off-screen without animation.
			Hide(true);

			MessageSystem.AddListener<SoundButtonPressedMessage>(OnSoundButtonPressed);
			MessageSystem.AddListener<MusicMuteChangedMessage>(OnMuteChanged);
			// OnMuteChanged takes IMessage, so one handler serves both mute message types.
			MessageSystem.AddListener<SoundMuteChangedMessage>(OnMuteChanged);
			MessageSystem.AddListener<GameInitializedMessage>(OnGameTransition);
			MessageSystem.AddListener<GameClosedMessage>(OnGameTransition);
		}

		private void OnDestroy()
		{
			MessageSystem.RemoveListener<SoundButtonPressedMessage>(OnSoundButtonPressed);
			MessageSystem.RemoveListener<MusicMuteChangedMessage>(OnMuteChanged);
			MessageSystem.RemoveListener<SoundMuteChangedMessage>(OnMuteChanged);
			MessageSystem.RemoveListener<GameInitializedMessage>(OnGameTransition);
			MessageSystem.RemoveListener<GameClosedMessage>(OnGameTransition);
			// The routine runs on CoroutineRunner rather than on this object, so it must be
			// stopped explicitly.
			CoroutineRunner.StopRoutine(_automaticHideRoutine);
		}

		private void Show()
		{
			_effectsButton.DOLocalMoveX(0, _buttonMoveDuration).SetEase(Ease.OutBack);
			// Music follows effects by 0.15 s when showing; when hiding, the order is reversed.
			_musicButton.DOLocalMoveX(0, _buttonMoveDuration).SetEase(Ease.OutBack).SetDelay(0.15f);
			_isShowing = true;

			// Show is reached only while hidden, and Hide has already stopped any earlier routine,
			// so at most one countdown runs.
			_automaticHideRoutine = CoroutineRunner.StartGlobalRoutine(DoAutomaticHide());
		}

		private IEnumerator DoAutomaticHide()
		{
			yield return new WaitForSeconds(_automaticHideDelay);
			Hide();
		}

		private void Hide(bool instant = false)
		{
			if(instant == true)
			{
				_musicButton.transform.localPosition = new Vector3(_buttonXPosition, _musicButton.transform.localPosition.y, _musicButton.transform.localPosition.z);
				_effectsButton.transform.localPosition = new Vector3(_buttonXPosition, _effectsButton.transform.localPosition.y, _effectsButton.transform.localPosition.z);
			}
			else
			{
				_musicButton.DOLocalMoveX(_buttonXPosition, _buttonMoveDuration).SetEase(Ease.InBack);
				_effectsButton.DOLocalMoveX(_buttonXPosition, _buttonMoveDuration).SetEase(Ease.InBack).SetDelay(0.15f);
			}

			_isShowing = false;

			if(_automaticHideRoutine != null)
			{
				CoroutineRunner.StopRoutine(_automaticHideRoutine);
				_automaticHideRoutine = null;
			}
		}

		private void OnSoundButtonPressed(SoundButtonPressedMessage message, object sender)
		{
			if(_isShowing == true)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}

		private void OnMuteChanged(IMessage message, object sender)
		{
			if(_isShowing == true)
			{
				if(_automaticHideRoutine != null)
				{
					CoroutineRunner.StopRoutine(_automaticHideRoutine);
					_automaticHideRoutine = null;
				}

				// Restart example: shown at 0 s and mute toggled at 3 s, the panel now hides at 8
				// s instead of 5 s.
				_automaticHideRoutine = CoroutineRunner.StartGlobalRoutine(DoAutomaticHide());
			}
		}

		private void OnGameTransition(IMessage message, object sender)
		{
			if(_isShowing == true)
			{
				Hide(true);
			}
		}
		
	}
}
