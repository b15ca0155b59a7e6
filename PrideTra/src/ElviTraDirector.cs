/*
 * Wraps the PlayableDirector on the same object, forwarding playback and bindings to it. Forward
 * playback uses the director itself. Reverse playback is driven by a coroutine that pauses the
 * director and sets its time back from the end each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using PrideTra.Helpers;

namespace PrideTra
{
    [RequireComponent(typeof(PlayableDirector))]
    public sealed class ElviTraDirector : MonoBehaviour
    {
        private PlayableDirector _director;

        private void Awake()
        {
            _director = GetComponent<PlayableDirector>();
        }

        public double duration => _director.duration;

        public PlayableAsset playableAsset
        {
            get { return _director.playableAsset; }
            set
            {
                _director.playableAsset = value;
                // Assigning an asset through this property rewinds to the start. Play(asset, ...)
                // assigns the asset directly and keeps the current time.
                _director.time = 0;
            }
        }

        public void Play(bool playReversed = false)
        {
            if (!playReversed)
                _director.Play();
            else
                CoroutineRunner.StartSceneRoutine(DoPlayReversed());
        }

        public void Play(PlayableAsset asset, bool playReversed = false)
        {
            _director.playableAsset = asset;
            Play(playReversed);
        }

        public void PlayFromMarker(string markerName)
        {

        }

        #region Play Reversed

        /// <summary>
        /// Time runs from duration down to 0 in real frame steps. With a 2 s timeline and 0.5 s
        /// frames it evaluates 2, 1.5, 1, 0.5 and 0, then a final 0. The director stays paused
        /// afterwards.
        /// </summary>
        private IEnumerator DoPlayReversed()
        {
            double timePassed = 0;
            _director.Pause();
            while (timePassed <= _director.duration)
            {
                _director.time = _director.duration - timePassed;
                _director.DeferredEvaluate();
                timePassed += Time.deltaTime;
                yield return null;
            }

            _director.time = 0;
            _director.DeferredEvaluate();
        }

        #endregion

        #region Settings

        public void SetGenericBinding(Object key, Object value)
        {
            _director.SetGenericBinding(key, value);
        }

        #endregion
    }
}
