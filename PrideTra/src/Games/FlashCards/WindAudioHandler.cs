/*
 * Plays the looping 2D wind ambience on the required AudioSource. Choosing a speed fades the clip
 * in over three seconds. Completing all exercises fades it out over three seconds and then
 * destroys the whole game object. Each fade is a coroutine that steps a normalized time value and
 * scales the target or starting volume by it.
 */
using System.Collections;
using UnityEngine;
using PrideTra.Helpers;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(AudioSource))]
    public sealed class WindAudioHandler : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _windClip = null;

        [SerializeField, Range(0.0f, 1.0f)]
        private float _windVolume = 0.0f;

        private AudioSource _source;

        private void Awake()
        {
            _source = GetComponent<AudioSource>();
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            StartCoroutine(DoFadeInLoop(_windClip, _windVolume, 3.0f));
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            StartCoroutine(DoFadeOutAndDestroy(3.0f));
        }

        private IEnumerator DoFadeInLoop(AudioClip clip, float volume, float fadeInTime)
        {
            // A spatial blend of 0 makes the source fully 2D, so its volume does not depend on
            // distance from the listener.
            _source.spatialBlend = 0.0f;
            _source.clip = clip;
            _source.volume = 0.0f;
            _source.outputAudioMixerGroup = MonoSingleton<Audio.AudioMixerController>.Instance.EffectGroup;
            _source.loop = true;
            _source.Play();

            float time = 0.0f;

            // Example with a fadeInTime of 3 at 60 fps: time grows by about 0.0056 per frame and
            // passes 1 after roughly 180 frames.
            while (time <= 1.0f)
            {
                _source.volume = time * volume;
                time += Time.deltaTime / fadeInTime;
                yield return null;
            }

            // The last volume set inside the loop can be just below the target, so the exact
            // volume is assigned at the end.
            _source.volume = volume;
        }

        private IEnumerator DoFadeOutAndDestroy(float fadeOutTime)
        {
            float time = 1.0f;
            // The fade starts from the source's current volume, not from _windVolume.
            float startVolume = _source.volume;

            while (time >= 0.0f)
            {
                _source.volume = time * startVolume;
                time -= Time.deltaTime / fadeOutTime;
                yield return null;
            }

            _source.volume = 0.0f;
            _source.Stop();
            // The whole game object is destroyed, not only the source, so this handler ends with
            // it.
            Destroy(gameObject);
        }
    }
}
