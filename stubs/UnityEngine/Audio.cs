// Stand-in for the Unity engine's audio: AudioSource (nothing is heard, but a played clip counts as
// playing for its length in unscaled time) and UnityEngine.Audio's mixer and groups (plain: nothing is mixed).
namespace UnityEngine
{
    public enum AudioVelocityUpdateMode { Auto }

    public enum AudioRolloffMode { Logarithmic }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _startTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public int priority { get; set; } = 128;

        public float time { get; set; }

        public int timeSamples { get; set; }

        public float spatialBlend { get; set; }

        public bool spatialize { get; set; }

        public bool spatializePostEffects { get; set; }

        public float panStereo { get; set; }

        public float reverbZoneMix { get; set; } = 1f;

        public float dopplerLevel { get; set; } = 1f;

        public float spread { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; }

        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }

        public bool bypassEffects { get; set; }

        public bool bypassListenerEffects { get; set; }

        public bool bypassReverbZones { get; set; }

        public bool ignoreListenerVolume { get; set; }

        public bool ignoreListenerPause { get; set; }

        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>True from Play until the clip's length has passed in unscaled time; a looping clip plays until Stop.</summary>
        public bool isPlaying =>
            _playing && clip != null && isActiveAndEnabled && (loop || Time.unscaledTime - _startTime < clip.length);

        public void Play()
        {
            _playing = true;
            _startTime = Time.unscaledTime;
        }

        public void Stop() => _playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value) => true;
    }
}
