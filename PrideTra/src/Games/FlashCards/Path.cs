/*
 * Sequences the scene's timelines on one PlayableDirector and turns timeline signals into
 * broadcast messages. Game start plays the director's current asset, and choosing a speed switches
 * to the exercise-start transition. The end signal of the transition broadcasts its completion,
 * then plays the slow or main timeline according to BaseFlashCardsController.SpeedName. Completing
 * all exercises plays the end sequence, whose own end signal broadcasts EndSequenceEndedMessage.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace PrideTra.Games.FlashCards
{
    [RequireComponent(typeof(PlayableDirector))]
    public sealed class Path : MonoBehaviour
    {
        private PlayableDirector _director = null;

        [SerializeField]
        private PlayableAsset _exerciseStartTransition = null;

        [SerializeField]
        private PlayableAsset _mainTimeline = null;

        [SerializeField]
        private PlayableAsset _slowTimeline = null;

        [SerializeField]
        private PlayableAsset _endSequence = null;

        private void Awake()
        {
            _director = GetComponent<PlayableDirector>();
            Messages.MessageSystem.AddListener<GameStartedMessage>(OnGameStarted);
            Messages.MessageSystem.AddListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<GameStartedMessage>(OnGameStarted);
            Messages.MessageSystem.RemoveListener<GameSpeedChosenMessage>(OnGameSpeedChosen);
            Messages.MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnGameStarted(GameStartedMessage message, object sender)
        {
            // Plays whatever asset the director already holds at game start.
            _director.Play();
        }

        public void OnIntroCameraZoomedInAnimEvent()
        {
            Messages.MessageSystem.BroadCastToAll(new IntroCameraZoomedInMessage(), this);
        }

        private void OnGameSpeedChosen(GameSpeedChosenMessage message, object sender)
        {
            _director.playableAsset = _exerciseStartTransition;
            // Hold keeps the director on the transition's last frame once it finishes, instead of
            // resetting or looping.
            _director.extrapolationMode = DirectorWrapMode.Hold;
            _director.playOnAwake = false;
            _director.Play();
        }

        public void OnExerciseStartTransitionCompletedAnimEvent()
        {
            // The completion is broadcast before the director switches assets and starts the next
            // timeline.
            Messages.MessageSystem.BroadCastToAll(new ExerciseStartTransitionCompletedMessage(), this);
            // Any speed other than SLOW selects the main timeline.
            _director.playableAsset = BaseFlashCardsController.SpeedName == SpeedName.SLOW ? _slowTimeline : _mainTimeline;
            _director.Play();
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            _director.playableAsset = _endSequence;
            _director.Play();
        }

        public void OnEndSequenceCompletedAnimEvent()
        {
            Messages.MessageSystem.BroadCastToAll(new EndSequenceEndedMessage(), this);
        }
    }
}
