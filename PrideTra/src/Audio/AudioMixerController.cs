using PrideTra.Messages;
using UnityEngine;
using UnityEngine.Audio;

namespace PrideTra.Audio
{
    /// <summary>
    /// Holds the mixer groups, plays the background music on its own AudioSource, and mutes music
    /// and sound separately.
    /// </summary>
    public class AudioMixerController : Helpers.MonoSingleton<AudioMixerController>
    {
        /// <summary>
        /// Name of the mixer's exposed volume parameter that the sound toggle sets.
        /// </summary>
        private const string SoundVolumeParameter = "SoundVolume";

        [SerializeField]
        private AudioMixer _mixer = null;
        [SerializeField]
        private AudioMixerGroup _effectGroup = null;
        [SerializeField]
        private AudioMixerGroup _voiceGroup = null;
        [SerializeField]
        private AudioMixerGroup _interactionSoundGroup = null;
        [SerializeField]
        private AudioMixerGroup _hubMachineTransitionGroup = null;
        [SerializeField]
        private AudioMixerGroup _backgroundCatSingingGroup = null;
        [SerializeField]
        private AudioMixerGroup _transitionEffectGroup = null;

        private AudioSource _musicSource;

        public AudioMixerGroup EffectGroup => _effectGroup;
        public AudioMixerGroup VoiceGroup => _voiceGroup;
        public AudioMixerGroup InteractionSoundGroup => _interactionSoundGroup;
        public AudioMixerGroup HubMachineTransitionGroup => _hubMachineTransitionGroup;
        public AudioMixerGroup BackgroundCatSingingGroup => _backgroundCatSingingGroup;
        public AudioMixerGroup TransitionEffectGroup => _transitionEffectGroup;

        public bool IsPlayingMusic => _musicSource.isPlaying;
        public bool MusicIsMuted { get; private set; }
        public bool SoundIsMuted { get; private set; }

        public override void Init()
        {
            base.Init();
            _musicSource = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// Replaces the current music and loops the new clip.
        /// </summary>
        public void PlayBackgroundMusic(AudioClip clip)
        {
            _musicSource.clip = clip;
            _musicSource.loop = true;
            _musicSource.Play();
        }

        public void StopBackgroundMusic()
        {
            _musicSource.Stop();
        }

        public void ToggleMusic()
        {
            MusicIsMuted = !MusicIsMuted;
            _musicSource.mute = MusicIsMuted;
            MessageSystem.BroadCastToAll(new MusicMuteChangedMessage(MusicIsMuted), this);
        }

        /// <summary>
        /// Mutes everything but the music, through the mixer's volume (-80 dB is silent).
        /// </summary>
        public void ToggleSound()
        {
            SoundIsMuted = !SoundIsMuted;
            _mixer.SetFloat(SoundVolumeParameter, SoundIsMuted ? -80f : 0f);
            MessageSystem.BroadCastToAll(new SoundMuteChangedMessage(SoundIsMuted), this);
        }
    }
}
