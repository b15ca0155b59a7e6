/*
 * Shows the question text with a shrink and grow animation and plays its voice clip. SetQuestion
 * stores the clip at once and swaps the text and plays the clip while the text is shrunk. Every
 * pointer down plays the interaction sound and replays the stored clip.
 */
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Cataoke
{
    /// <summary>Shows the question in a cataoke exercise.</summary>
    public sealed class QuestionBoard : MonoBehaviour, IPointerDownHandler
    {
        private TextMeshProUGUI _questionText;
        /// <summary>
        /// The scale read in Awake is the one the text grows back to after each swap.
        /// </summary>
        private Vector3 _questionTextScale;

        private AudioClip _audio;

        private void Awake()
        {
            _questionText = this.SafeGetChildComponent<TextMeshProUGUI>(includeInactive: true);
            _questionTextScale = _questionText.transform.localScale;
        }

        /// <summary>Set the question.</summary>
        /// <param name="text">Question text.</param>
        /// <param name="audio">Question audio clip.</param>
        public void SetQuestion(string text, AudioClip audio = null)
        {
            // Stored before the text changes, so a click during the shrink already plays the new
            // clip.
            _audio = audio;
            DOTween.Sequence()
                .Append(_questionText.transform.DOScale(0.00001f, CataokeScreen.catScreenTextAnimTime)) // Can't use zero samll number.
                .AppendCallback(() =>
                                {
                                    _questionText.text = text;
                                    // Runs at the midpoint of the sequence, so the clip starts
                                    // when the new text begins to grow.
                                    PlayAudio();
                                })
                .Append(_questionText.transform.DOScale(_questionTextScale, CataokeScreen.catScreenTextAnimTime));
        }

        /// <inheritdoc />
		public void OnPointerDown(PointerEventData eventData)
        {
            AudioSourcePool.PlayUserInteraction();
            PlayAudio();
        }

        private void PlayAudio()
        {
            // With no clip, a pointer down plays only the interaction sound.
            if (_audio != null)
            {
                var audioData = new AudioSourceData();
                audioData.SetToMB20Voice();
                audioData.clip = _audio;
                // The voice clip is played with isOnSoloTrack set in its activation parameters.
                AudioSourcePool.Play(audioData, new ActivationParams{isOnSoloTrack = true});
            }
        }
    }
}
