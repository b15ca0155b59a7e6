/*
 * Makes the bear name the two containers of the current exercise by chaining voice clips, and
 * plays feedback animations when a board lands in a container. The exercise comes from
 * ExerciseStartedMessage and must be stored before IntroSequenceEndedMessage or a click starts the
 * announcement. Each clip's completion callback starts the next step: first the first collection,
 * then the in-between clip, then the second collection. If the second collection has no audio, the
 * negate clip plays and is followed by the first collection again. The chain ends with
 * BearIsDoneSpeakingMessage, and the Animator bools showcontainera and showcontainerb highlight
 * the container being named.
 */
using UnityEngine;
using UnityEngine.Assertions;
using PrideTra.Messages;
using UnityEngine.EventSystems;
using PrideTra;
using PrideTra.Helpers;
using PrideTra.Audio;

namespace PrideTra.Games.SoupFest
{
    [RequireComponent(typeof(Animator))]
    public class Bear : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Voice clip played between the first and second container names.
        /// </summary>
        [SerializeField] private AudioClip _orAudio = null;

        private Animator _animator;
        /// <summary>
        /// Set only by OnExerciseStarted; every announcement step reads it without a null check.
        /// </summary>
        private SoupFestExercise _currentExercise;

        private void Awake()
        {
            _animator = GetComponent<Animator>();

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<IntroSequenceEndedMessage>(OnStartSequenceEnded);
            MessageSystem.AddListener<CorrectContainerEnteredMessage>(OnCorrectContainerEntered);
            MessageSystem.AddListener<WrongContainerEnteredMessage>(OnWrongContainerEntered);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<IntroSequenceEndedMessage>(OnStartSequenceEnded);
            MessageSystem.RemoveListener<CorrectContainerEnteredMessage>(OnCorrectContainerEntered);
            MessageSystem.RemoveListener<WrongContainerEnteredMessage>(OnWrongContainerEntered);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _currentExercise = message.Exercise;
        }

        private void OnStartSequenceEnded(IntroSequenceEndedMessage message, object sender)
        {
            VocalizeContainers();
        }

        /// <summary>
        /// Starts the clip chain; OnPointerClick also calls it, which starts a new chain from the
        /// first clip.
        /// </summary>
        private void VocalizeContainers()
        {
            _animator.SetBool("showcontainera", true);
            // Only the start message goes to others; the done message in OnCollectionAudioDone
            // goes to all.
            MessageSystem.BroadCastToOthers(new BearStartSpeakingMessage(), this);

            AudioSourceData data = new AudioSourceData();
            data.SetToMB20Voice();
            data.clip = _currentExercise.FirstCollection.Audio;
            
            AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnFirstAudioDone) });
        }

        private void OnFirstAudioDone()
        {
            AudioSourceData data = new AudioSourceData();
            data.SetToMB20Voice();
            data.clip = _orAudio;
            AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnOrAudioDone) });
        }

        /// <summary>
        /// Moves the highlight from container A to B before the second clip, in both branches.
        /// </summary>
        private void OnOrAudioDone()
        {
            _animator.SetBool("showcontainera", false);

            if (_currentExercise.SecondCollection.HasAudio)
            {
                _animator.SetBool("showcontainerb", true);
                AudioSourceData data = new AudioSourceData();
                data.SetToMB20Voice();
                data.clip = _currentExercise.SecondCollection.Audio;

                AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnCollectionAudioDone) });
            }
            else
            {
                // With no audio for the second collection, the negate clip plays and
                // OnEmptyContainerAudioDone then repeats the first collection's clip, so this path
                // has four clips instead of three.
                _animator.SetBool("showcontainerb", true);

                AudioSourceData data = new AudioSourceData();
                data.SetToMB20Voice();
                data.clip = _currentExercise.NegateAudio;

                AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnEmptyContainerAudioDone) });
            }            
        }

        private void OnEmptyContainerAudioDone()
        {
            AudioSourceData data = new AudioSourceData();
            data.SetToMB20Voice();
            data.clip = _currentExercise.FirstCollection.Audio;
            AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnCollectionAudioDone) });
        }

        /// <summary>
        /// Last step of both branches: it clears the B highlight and tells every listener the
        /// announcement is over.
        /// </summary>
        private void OnCollectionAudioDone()
        {
            _animator.SetBool("showcontainerb", false);
            MessageSystem.BroadCastToAll(new BearIsDoneSpeakingMessage(), this);
        }

        private void OnCorrectContainerEntered(CorrectContainerEnteredMessage message, object sender)
        {
            _animator.SetTrigger("goodfeedback");
        }

        private void OnWrongContainerEntered(WrongContainerEnteredMessage message, object sender)
        {
            _animator.SetTrigger("badfeedback");
        }

        /// <summary>
        /// Clicking the bear replays the announcement only while StateObserver allows user input.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (StateObserver.UserInputPossible)
            {
                VocalizeContainers();
            }
        }
    }
}
