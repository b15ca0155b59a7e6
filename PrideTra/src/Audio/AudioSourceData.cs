/*
 * Holds a complete set of AudioSource settings as a plain value that can be prepared without any
 * component and then copied onto a real AudioSource in one call. SetToAudioSourceDefaults resets
 * every property. The two preset methods call it first and then pick a mixer group from
 * AudioMixerController, so a preset never keeps an old clip, volume or routing. No audio changes
 * until Apply writes each property onto a given source. Because this is a struct, passing it to a
 * method hands over a copy, so later edits to the caller's variable do not reach it.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace PrideTra.Audio
{
    public struct AudioSourceData
    {
        public bool loop { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool playOnAwake { get; set; }
        public bool ignoreListenerPause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public bool spatializePostEffects { get; set; }
        public float reverbZoneMix { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public float dopplerLevel { get; set; }
        public float spread { get; set; }
        public int priority { get; set; }
        public bool mute { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public int timeSamples { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }

        /// <summary>
        /// Resets first and only then sets the group, because SetToAudioSourceDefaults sets
        /// outputAudioMixerGroup to null; swapping the two lines would leave the group null.
        /// </summary>
        public void SetToMB20Effect()
        {
            SetToAudioSourceDefaults();
            outputAudioMixerGroup = AudioMixerController.Instance.EffectGroup;
        }

        /// <summary>
        /// Same order as SetToMB20Effect, routed to the voice group instead.
        /// </summary>
        public void SetToMB20Voice()
        {
            SetToAudioSourceDefaults();
            outputAudioMixerGroup = AudioMixerController.Instance.VoiceGroup;
        }

        /// <summary>
        /// Assigns all 26 properties, clip and mixer group included. This matters because a value
        /// made with new AudioSourceData() starts all-zero, where volume and pitch would be 0 and
        /// the sound silent, until this runs.
        /// </summary>
        public void SetToAudioSourceDefaults()
        {
            loop = false;
            ignoreListenerVolume = false;
            ignoreListenerPause = false;
            velocityUpdateMode = AudioVelocityUpdateMode.Auto;
            panStereo = 0f;
            spatialBlend = 0f;
            spatialize = false;
            spatializePostEffects = false;
            reverbZoneMix = 1f;
            bypassEffects = false;
            bypassListenerEffects = false;
            bypassReverbZones = false;
            dopplerLevel = 1f;
            spread = 0f;
            priority = 128;
            mute = false;
            minDistance = 1f;
            maxDistance = 500f;
            rolloffMode = AudioRolloffMode.Logarithmic;
            outputAudioMixerGroup = null;
            clip = null;
            time = 0f;
            timeSamples = 0;
            volume = 1f;
            pitch = 1f;
            playOnAwake = false;
        }

        /// <summary>
        /// Copies every property onto the source without starting playback.
        /// </summary>
        public void Apply(AudioSource source)
        {
            source.loop = loop;
            source.ignoreListenerVolume = ignoreListenerVolume;
            source.playOnAwake = playOnAwake;
            source.ignoreListenerPause = ignoreListenerPause;
            source.velocityUpdateMode = velocityUpdateMode;
            source.panStereo = panStereo;
            source.spatialBlend = spatialBlend;
            source.spatialize = spatialize;
            source.spatializePostEffects = spatializePostEffects;
            source.reverbZoneMix = reverbZoneMix;
            source.bypassEffects = bypassEffects;
            source.bypassListenerEffects = bypassListenerEffects;
            source.bypassReverbZones = bypassReverbZones;
            source.dopplerLevel = dopplerLevel;
            source.spread = spread;
            source.priority = priority;
            source.mute = mute;
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.rolloffMode = rolloffMode;
            source.outputAudioMixerGroup = outputAudioMixerGroup;
            // The clip goes in before time and timeSamples, since both of those set a position
            // inside the clip being assigned.
            source.clip = clip;
            source.time = time;
            // timeSamples is written after time, so when both are set, the sample position decides
            // where the source ends up.
            source.timeSamples = timeSamples;
            source.volume = volume;
            source.pitch = pitch;
        }
    }
}
