/*
 * Plays a looping sail sound on an AudioSource that it creates in the effects mixer group. The
 * sound starts silent, fades in when a mouse lands on the raft, and fades out when a new question
 * starts.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using DG.Tweening;

namespace PrideTra.Games.RaftingCrew
{
    public class ShipAudioHandler : MonoBehaviour
    {
        [SerializeField]
        private float _fadeInTime = 0.5f;

        [SerializeField]
        private float _fadeOutTime = 1f;

        [SerializeField]
        [Range(0, 1)]
        private float _sailLoopvolume;

        [SerializeField]
        private AudioClip _sailLoop;
        
        private AudioSource _loopSource;

        void Awake()
        {
            // The source is added at runtime, so the prefab needs none. Playback begins at once at
            // volume 0, so the later fades only change the volume and never restart the clip.
            _loopSource = gameObject.AddComponent<AudioSource>();
            _loopSource.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.EffectGroup;
            _loopSource.loop = true;
            _loopSource.clip = _sailLoop;
            _loopSource.volume = 0f;
            _loopSource.Play();

            MessageSystem.AddListener<MouseLandedOnRaftMessage>(OnMouseLanded, null);
            MessageSystem.AddListener<QuestionStartedMessage>(OnQuestionStarted, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<MouseLandedOnRaftMessage>(OnMouseLanded, null);
            MessageSystem.RemoveListener<QuestionStartedMessage>(OnQuestionStarted, null);
        }

        private void OnMouseLanded(MouseLandedOnRaftMessage message, object sender)
        {
            _loopSource.DOFade(_sailLoopvolume, _fadeInTime);
        }

        private void OnQuestionStarted(QuestionStartedMessage message, object sender)
        {
            _loopSource.DOFade(0f, _fadeOutTime);
        }
    }
}
