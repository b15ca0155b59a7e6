/*
 * Drives a speech balloon made of text, an image and an optional voice clip shown through a
 * speaker icon. Start hides every part. Show with arguments enables the parts it is given, stores
 * the clip, shows or hides the speaker, then runs a scale pulse. Tapping the balloon plays the
 * interaction sound and replays the stored clip.
 */
using DG.Tweening;
using PrideTra.Audio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace PrideTra.Games
{
	public sealed class TextBalloon : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField] private Text _text;
		[SerializeField] private RawImage _image;

		[SerializeField] private Transform _speaker;
		[SerializeField] private Image _balloonBackground;

		private readonly float _scaleTime = 0.125f;
		private readonly float _minimumScaleRatio = 0.8f;

		private AudioClip _audio;
		/// <summary>
		/// Stays null until the first Show, so later pulses scale from the size the balloon had
		/// before any pulse.
		/// </summary>
		private Vector3? _originalScale;


		private void Start()
		{
			Hide();
		}

		public void Show()
		{
			// The pulse shrinks to 80% of the scale found at the first Show over 0.125 s and returns
			// over another 0.125 s, so a Show during a running pulse still ends at full size.
			var originalScale = _originalScale ??= transform.localScale;

			var sequence = DOTween.Sequence();
			sequence.Append(transform.DOScale(originalScale * _minimumScaleRatio, _scaleTime));
			sequence.Append(transform.DOScale(originalScale, _scaleTime));
			if (_speaker != null && _audio != null)
			{
				// The speaker grows from zero to full size only after the balloon's pulse, because
				// Hide and an audio-less Show leave its scale at zero.
				sequence.Append(_speaker.DOScale(1f, _scaleTime));
			}
		}

		public void Show(string text, AudioClip audio = null, bool playAudioAtShow = false, Texture2D image = null)
		{
			if (_balloonBackground)
			{
				_balloonBackground.enabled = true;
			}

			// An empty or null text leaves the field as it was, which is blank and disabled after
			// Hide.
			if (_text != null && !string.IsNullOrEmpty(text))
			{
				_text.text = text;
				_text.enabled = true;
			}

			if (_image != null && image != null)
			{
				_image.texture = image;
				_image.enabled = true;
			}

			if (audio != null)
			{
				// The clip is kept across calls, and Hide does not clear it. A later Show without
				// audio still shows the speaker and replays this clip on tap.
				_audio = audio;

				if (playAudioAtShow)
				{
					PlayAudio();
				}
			}

			if (_speaker != null)
			{
				if (_audio != null)
				{
					_speaker.gameObject.SetActive(true);
				}
				else
				{
					_speaker.gameObject.SetActive(false);
					_speaker.localScale = Vector3.zero;
				}
			}

			Show();
		}

		public void Hide()
		{
			if (_balloonBackground)
			{
				_balloonBackground.enabled = false;
			}

			if (_text != null)
			{
				_text.text = string.Empty;
				_text.enabled = false;
			}

			if (_image != null)
			{
				_image.enabled = false;
			}

			if (_speaker != null)
			{
				_speaker.gameObject.SetActive(false);
				_speaker.localScale = Vector3.zero;
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			AudioSourcePool.PlayUserInteraction();
			// Plays nothing if no clip has been stored yet.
			PlayAudio();
		}

		private void PlayAudio()
		{
			if (_audio != null)
			{
				var source = new AudioSourceData();
				source.SetToMB20Voice();
				source.clip = _audio;
				AudioSourcePool.Play(source, new ActivationParams
				{
					isOnSoloTrack = true
				});
			}
		}
	}
}
