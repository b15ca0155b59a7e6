/*
 * Sets up and runs the final floor. Awake hides the bear model and shows one randomly chosen end
 * character, keeping its index so the door timeline event plays that character's sounds.
 * OnActivated reveals the bear and broadcasts that the end floor is active. EndFloorCharacterAudio
 * puts a random clip from its list and its volume into an AudioSourceData for the pool to play.
 */
using System;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.Assertions;

namespace PrideTra.Games.Platformer
{
    public sealed class EndFloor : BaseFloor
    {
        #region Variables

        [SerializeField] private GameObject _bear;

        [SerializeField] private GameObject[] _endCharacters;
        [SerializeField] private EndFloorCharacterAudio[] _endCharacterSounds;
        [SerializeField] private EndFloorCharacterAudio _bearEndSounds;

        private int _endCharacterIndex;

        #endregion Variables
        

        #region Unity Overrides

        private void Awake()
        {
            _bear.SetActive(false);
            
            int endCharacterCount = _endCharacters.Length;
            // The integer Range excludes its maximum, so the index lies in 0..count-1. Exactly one
            // character is left active.
            _endCharacterIndex = UnityEngine.Random.Range(0, endCharacterCount);

            for (int i = 0; i < endCharacterCount; i++)
            {
                _endCharacters[i].SetActive(_endCharacterIndex == i);
            }
        }

        #endregion Unity overrides


        #region Interface Implementation

        protected override void OnActivated()
        {
            _bear.SetActive(true);

            MessageSystem.BroadCastToOthers(new EndFloorActivatedMessage(), this);
        }

        #endregion Interface Implementation

        #region Timeline events

        public void OnBearTriumphantTimelineEvent()
        {
            AudioSourcePool.Play(_bearEndSounds.Get());
        }
        
        public void OnEndDoorOpenTimelineEvent()
        {
            // Reuses the index chosen in Awake, so _endCharacterSounds must be ordered like
            // _endCharacters and be at least as long.
            AudioSourcePool.Play(_endCharacterSounds[_endCharacterIndex].Get());
        }

        #endregion
    }

    [Serializable]
    public class EndFloorCharacterAudio
    {
        [SerializeField] private AudioClip[] clips;
        [SerializeField, Range(0, 1)] private float volume;

        public AudioSourceData Get()
        {
            var data = new AudioSourceData();
            // Clip and volume are assigned after this preset call, so they override whatever it
            // sets for those fields.
            data.SetToMB20Effect();

            // Picks a clip uniformly from the array. An empty array makes the index lookup throw.
            data.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
            data.volume = volume;

            return data;
        }
    }
}
