/*
 * Plays a singing clip on a cat and animates its mouth frames to match. Each Maw call takes the
 * next clip from a playlist built in Awake from the serialized clips and restarts the coroutine.
 * The coroutine emits one note particle and plays the clip on the background cat singing mixer
 * group. It then sets the FrameHandler frame every rendered frame so the mouth opens and closes
 * once over the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Audio;
using PrideTra.Helpers;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Audio;

namespace PrideTra.Games.Cataoke
{
	/// <summary>Handles the displaying of different frames of a mouth to match the sound that plays.</summary>
	[RequireComponent(typeof(FrameHandler))]
    public sealed class CatMouth : MonoBehaviour
    {
        [SerializeField]
        private AudioClip[] _mawClips = null;

        [SerializeField]
        private ParticleSystem _noteParticle = null;
        
        private FrameHandler _frameHandler;
        /// <summary>
        /// Non-null while a maw animation runs, so that Maw can stop it before starting another.
        /// </summary>
        private Coroutine _mawRoutine;
        private Playlist<AudioClip> _mawPlaylist;

        private void Awake()
        {
	        _frameHandler = GetComponent<FrameHandler>();
	        _mawPlaylist = new Playlist<AudioClip>(_mawClips);
        }

        /// <summary>Start a maw with an audio clip.</summary>
        public void Maw()
        {
            if (_mawRoutine != null)
			{
                // Only the frame animation stops here; this code does not stop the earlier clip.
                StopCoroutine(_mawRoutine);
			}
				
            _mawRoutine = StartCoroutine(DoMaw(_mawPlaylist.Next()));
        }

        private IEnumerator DoMaw(AudioClip clip)
        {
            EmitNote();
            var audioSourceData = new AudioSourceData();
            audioSourceData.SetToAudioSourceDefaults();
            audioSourceData.outputAudioMixerGroup = MonoSingleton<AudioMixerController>.Instance.BackgroundCatSingingGroup;
            audioSourceData.clip = clip;
            AudioSourcePool.Play(audioSourceData);

            int nbframes = _frameHandler.FrameCount;
            float length = clip.length;
            
			for (float time = 0; time < length; time += Time.deltaTime)
			{
                // frameIndex runs from 0 to twice the frame count over the clip, and PingPong
                // folds it back; with 4 frames and a 1 s clip, time 0.25 gives 2 and time 0.75
                // gives 6, which folds to 2.
                var frameIndex = (time / length) * nbframes * 2;
				_frameHandler.CurrentFrame = Mathf.FloorToInt(Mathf.PingPong(frameIndex, nbframes));
				yield return default;
			}
			
			// Cleared when the clip time has elapsed, so the next Maw has nothing to stop.
			_mawRoutine = null;
        }
        
        /// <summary>Emit one note from the particle system.</summary>
        public void EmitNote()
        {
	        _noteParticle.Emit(1);
        }
	}
}
