using UnityEngine;

namespace PrideTra.Audio
{
    /// <summary>
    /// Base of a game's sound handler: it listens for messages while it exists and plays effect
    /// sounds with a random pitch.
    /// </summary>
    public abstract class BaseAudioHandler : MonoBehaviour
    {
        [SerializeField] [Range(0f, 1f)] private float _pitchVariation = 0f;

        protected virtual void Awake()
        {
            AddListeners();
        }

        protected virtual void OnDestroy()
        {
            RemoveListeners();
        }

        protected abstract void AddListeners();

        protected abstract void RemoveListeners();

        protected AudioSourceData GetAudioData(AudioClip clip, float pitch)
        {
            var data = new AudioSourceData();
            data.SetToMB20Effect();
            data.clip = clip;
            data.pitch = pitch;
            return data;
        }

        /// <summary>
        /// A pitch around 1, e.g. between 0.9 and 1.1 for a variation of 0.2.
        /// </summary>
        protected float GetPitchVariation()
        {
            return (1f - _pitchVariation / 2f) + Random.value * _pitchVariation;
        }
    }
}
