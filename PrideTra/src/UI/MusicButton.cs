/*
 * Shows one of two child objects depending on whether music is muted in the audio mixer
 * controller, and toggles that mute state on click. The view is refreshed on wake, after each
 * click and on every mute-changed message, so it also follows changes made elsewhere.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.UI {
    /// <summary>
    /// Music & Jingles button for user interface
    /// </summary>
    public sealed class MusicButton : MonoBehaviour, IPointerClickHandler {
        [SerializeField]
        private GameObject _onState;
        [SerializeField]
        private GameObject _offState;

        private void Awake() {
            UpdateView();
            MessageSystem.AddListener<MusicMuteChangedMessage>(OnMusicMuteChanged);
        }

        private void OnDestroy() {
            MessageSystem.RemoveListener<MusicMuteChangedMessage>(OnMusicMuteChanged);
        }

        public void OnPointerClick(PointerEventData eventData) {
            AudioSourcePool.PlayUserInteraction();

            MonoSingleton<AudioMixerController>.Instance.ToggleMusic();
            // Refreshing here keeps the view in step even if no mute-changed message arrives; a
            // second refresh from that message does no harm.
            UpdateView();
        }

        private void OnMusicMuteChanged(MusicMuteChangedMessage message, object sender) {
            UpdateView();
        }

        private void UpdateView() {
            _onState.SetActive(!MonoSingleton<AudioMixerController>.Instance.MusicIsMuted);
            _offState.SetActive(MonoSingleton<AudioMixerController>.Instance.MusicIsMuted);
        }
    }
}
