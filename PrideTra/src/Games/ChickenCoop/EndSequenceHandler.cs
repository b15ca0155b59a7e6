/*
 * Plays the song at the end of the chicken coop game. After a delay it starts the end music and
 * lets each chick group sing in turn at its configured time. A randomly chosen chick then sings
 * one final note, after which EndSequenceCompletedMessage is broadcast.
 */
using PrideTra.Messages;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrideTra.Audio;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    public class EndSequenceHandler : MonoBehaviour
    {
        [SerializeField]
        private AudioClip endAudio;
        [SerializeField]
        private AudioClip comedicNoteAudio;
        [SerializeField]
        private float startDelay = 2f;
        [SerializeField]
        private List<EndSequenceChicks> chickList;
        [SerializeField]
        private float lastNoteHoldTime = 0.5f;
        [SerializeField]
        private float comedicLastChickenDelay = 1.5f;

        private void Awake()
        {
            MessageSystem.AddListener<ChickenCoopEndedMessage>(OnChickenCoopEnded);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ChickenCoopEndedMessage>(OnChickenCoopEnded);
        }

        private void OnChickenCoopEnded(ChickenCoopEndedMessage message, object sender)
        {
            StartCoroutine(DoEndSequence());
        }

        private IEnumerator DoEndSequence()
        {
            yield return new WaitForSeconds( startDelay);

            var timePassed = 0f;
            var data = new AudioSourceData();
            data.SetToMB20Effect();
            data.clip = endAudio;
            AudioSourcePool.Play( data);

            for( int i = 0; i < chickList.Count; i++)
            {
                // Group times are seconds since the music started and should ascend: with times
                // 0.5 and 1.2, the first group sings from 0.5 s and hands over at 1.2 s, while a
                // time already passed starts its group at once. Elapsed time is summed from frame
                // deltas, not read from the audio.
                while( chickList[i].Time > timePassed)
                {
                    yield return null;
                    timePassed += Time.deltaTime;
                }
                if( i > 0)
                {
                    chickList[i - 1].StopSinging();
                }
                chickList[i].StartSinging();
            }

            yield return new WaitForSeconds( lastNoteHoldTime);
            // Last() here and First() below need at least one group and one chick; with none, they
            // throw.
            chickList.Last().StopSinging();

            yield return new WaitForSeconds( comedicLastChickenDelay);
            var allChicks = chickList.SelectMany(endSequenceChicks => endSequenceChicks.Chicks);
            var comedicChick = allChicks.OrderBy(chick => Random.value).First();
            data.clip = comedicNoteAudio;
            AudioSourcePool.Play(data);
            comedicChick.StartSinging();
            yield return new WaitForSeconds( comedicNoteAudio.length);
            comedicChick.StopSinging();

            MessageSystem.BroadCastToOthers( new EndSequenceCompletedMessage(), this);
        }
    }    
}
