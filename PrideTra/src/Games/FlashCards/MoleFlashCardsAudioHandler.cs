/*
 * Plays the mole's sounds in response to animation events, intro signals and game messages. Hop,
 * woops and footstep clips each come from their own playlist built in Awake. The chosen clip and
 * its settings are packed into an AudioSourceData and handed to AudioSourcePool: hops and woops go
 * out as voice, and footsteps go out as effect with random pitch. The looping pencil-scribble
 * sound works differently. It gets its own AudioSource component, added when the game starts and
 * stopped and removed once a game speed is chosen.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Helpers;

namespace PrideTra.Games.FlashCards
{
    public sealed class MoleFlashCardsAudioHandler : MonoBehaviour
    {
        /// <summary>
        /// Width of the random pitch band centred on 1; for example, 0.2 gives pitches from 0.9 to
        /// 1.1.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)]
        private float _pitchVariation = 0.0f;

        [SerializeField]
        private AudioClip[] _hopClips = null;

        [Header("Utterences")]
        [SerializeField, Range(0.0f, 1.0f)]
        private float _utteranceVolume = 1.0f;

        [SerializeField]
        private AudioClip[] _woopsClips = null;

        [SerializeField]
        private AudioClip[] _footstepClips = null;

        [Header("Footsteps")]
        [SerializeField, Range(0.0f, 1.0f)]
        private float _footstepVolume = 0.5f;

        [Header("IntroSounds")]
        [SerializeField]
        private AudioClip _huhClip = null;

        [SerializeField, Range(0.0f, 1.0f)]
        private float _huhVolume = 0.0f;

        [SerializeField]
        private AudioClip _scareClip = null;

        [SerializeField, Range(0.0f, 1.0f)]
        private float _scareVolume = 0.0f;

        [SerializeField]
        private AudioClip _pencilScribbleClip = null;

        [SerializeField, Range(0.0f, 1.0f)]
        private float _pencilScribbleVolume = 0.0f;

        private Playlist<AudioClip> _hopPlaylist;
        private Playlist<AudioClip> _woopsPlaylist;
        private Playlist<AudioClip> _footstepPlaylist;

        private AudioSource _introDrawingSource;

        private void Awake()
        {
            // Each clip array gets its own playlist, and Next is called on it once for every sound
            // played.
            _hopPlaylist = new Playlist<AudioClip>(_hopClips, true);
            _woopsPlaylist = new Playlist<AudioClip>(_woopsClips, true);
            _footstepPlaylist = new Playlist<AudioClip>(_footstepClips, true);
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.AddListener<GameStartedMessage>(OnGameStarted);
        }

        private void OnGameStarted(GameStartedMessage message, object sender)
        {
            MoleStartDrawing();
        }
        
        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.RemoveListener<GameStartedMessage>(OnGameStarted);
        }

        /// <summary>
        /// Public so the Animator can call it from an animation event. Footsteps are the only
        /// playlist sound routed as effect with pitch variation.
        /// </summary>
        public void OnFootstepAnimEvent() =>
            Play(_footstepPlaylist, _footstepVolume, false, true);

        public void OnMoleWoopsAnimEvent() =>
            Play(_woopsPlaylist, _utteranceVolume, true);

        public void OnMoleHopAnimEvent() =>
            Play(_hopPlaylist, _utteranceVolume, true);

        /// <summary>
        /// The intro signals play one fixed clip, with no playlist and no pitch variation.
        /// </summary>
        public void OnMoleIntroHuhSignalReceived() =>
            Play(_huhClip, _huhVolume, true);

        public void OnMoleIntroScareSignalReceived() =>
            Play(_scareClip, _scareVolume, true);

        public void MoleStartDrawing()
        {
            // A new AudioSource component is added on every call, and only the most recent one is
            // kept in the field for OnGameSpeedChosen to stop.
            _introDrawingSource = gameObject.AddComponent<AudioSource>();
            _introDrawingSource.playOnAwake = false;

            _introDrawingSource.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.EffectGroup;
            _introDrawingSource.clip = _pencilScribbleClip;
            _introDrawingSource.volume = _pencilScribbleVolume;
            // Looping keeps the scribble going until a speed is chosen.
            _introDrawingSource.loop = true;
            _introDrawingSource.Play();
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            // The null check covers a speed being chosen before any scribble source was created.
            if (_introDrawingSource != null)
            {
                _introDrawingSource.Stop();
                // Destroy is given the component, so only the AudioSource is removed, not the game
                // object.
                Destroy(_introDrawingSource);
            }
        }

        private void Play(Playlist<AudioClip> playlist, float volume, bool setVoice, bool doPitchVariation = false)
        {
            AudioSourceData data = new AudioSourceData();

            if (setVoice)
            {
                // The preset is applied first, so the pitch and volume assigned below take effect
                // even if the preset sets those fields.
                data.SetToMB20Voice();
            }
            else
            {
                data.SetToMB20Effect();
            }

            if (doPitchVariation)
            {
                // Example with _pitchVariation 0.4: Random.value 0 gives 0.8, 0.5 gives 1.0, and 1
                // gives 1.2.
                data.pitch = (1.0f - _pitchVariation / 2.0f) + Random.value * _pitchVariation;
            }

            data.clip = playlist.Next();

            // When the playlist yields no clip, nothing is handed to the pool.
            if (data.clip != null)
            {
                data.volume = volume;
                AudioSourcePool.Play(data);
            }
        }

        private void Play(AudioClip clip, float volume, bool setVoice)
        {
            AudioSourceData data = new AudioSourceData();

            if (setVoice)
            {
                data.SetToMB20Voice();
            }
            else
            {
                data.SetToMB20Effect();
            }

            // This overload takes the clip directly and always passes it to the pool, with no
            // pitch variation.
            data.clip = clip;
            data.volume = volume;
            AudioSourcePool.Play(data);
        }
    }
}
