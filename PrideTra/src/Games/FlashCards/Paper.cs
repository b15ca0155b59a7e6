/*
 * Shows the current exercise text on a paper that rides the dolly cart. When an exercise is
 * created, its text is stored and the NewExercise trigger fires. The animation then calls back
 * twice: first to copy the text onto the label at a moment the clip chooses, then to broadcast
 * that the exercise is visible. The paper attaches to the dolly after the start transition, and
 * when all exercises are done it detaches and plays the end sequence.
 */
using Cinemachine;
using TMPro;
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(Animator))]
    public sealed class Paper : MonoBehaviour
    {
        [SerializeField]
        private CinemachineDollyCart _dolly;

        [SerializeField]
        private TextMeshProUGUI _paperText;

        private static readonly int _newExerciseHash = Animator.StringToHash("NewExercise");
        private static readonly int _endSequenceHash = Animator.StringToHash("EndSequence");

        /// <summary>
        /// Holds the pending text between the creation message and the animation event that
        /// displays it.
        /// </summary>
        private string _exercise;

        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            Messages.MessageSystem.AddListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
            Messages.MessageSystem.AddListener<FlashCardsExerciseCreatedMessage>(OnFlashCardsExerciseCreated);
            Messages.MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExerciseCompleted);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<ExerciseStartTransitionCompletedMessage>(OnExerciseStartTransitionCompleted);
            Messages.MessageSystem.RemoveListener<FlashCardsExerciseCreatedMessage>(OnFlashCardsExerciseCreated);
            Messages.MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExerciseCompleted);
        }

        private void OnExerciseStartTransitionCompleted(ExerciseStartTransitionCompletedMessage message, object sender)
        {
            transform.SetParent(_dolly.transform);
        }

        private void OnFlashCardsExerciseCreated(FlashCardsExerciseCreatedMessage message, object sender)
        {
            _exercise = message.Exercise.Exercise;
            _animator.SetTrigger(_newExerciseHash);
        }

        /// <summary>
        /// Called from the animation, so the label changes only when the clip reaches this event,
        /// not as soon as the exercise arrives.
        /// </summary>
        public void OnReadyToChangeLetterAnimEvent()
        {
            _paperText.text = _exercise;
        }

        public void OnLetterVisibleAnimEvent()
        {
            // Other components learn the exercise is on screen only when the animation reaches
            // this event.
            Messages.MessageSystem.BroadCastToAll(new ExerciseVisibleMessage(), this);
        }

        private void OnAllExerciseCompleted(AllExercisesCompletedMessage message, object sender)
        {
            transform.SetParent(null);
            _animator.SetTrigger(_endSequenceHash);
        }
    }
}
