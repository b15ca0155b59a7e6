/*
 * Runs the air balloon game. InitGame sizes the progress bar to the exercise count and subscribes
 * to intro-end and no-more-characters messages, and LoadContent builds the exercise provider. When
 * the intro ends, the timeline starts playing. OnStartExerciseAnimEvent broadcasts a freshly
 * generated exercise list for the characters, and once every character is done the controller
 * broadcasts GameCompletedMessage. LoadContent must run before OnStartExerciseAnimEvent, because
 * that method reads _provider.
 */
using UnityEngine;
using UnityEngine.Playables;
using PrideTra.Messages;
using PrideTra.UI;
using PrideTra.Helpers;

namespace PrideTra.Games.AirBalloon
{
    public sealed class AirBalloonController : BaseGame
    {
        /// <summary>
        /// Read by AirBalloonExerciseProvider.ParseData as it filters words: when true, only words
        /// flagged IsBasic are kept.
        /// </summary>
        public static bool IsBasicMode = false;
        public static readonly int NumberOfExercises = 25;

        [SerializeField] private PlayableDirector _director;

        private AirBalloonExerciseProvider _provider;

        public override GameNames GameName { get { return GameNames.AirBalloon; } }

        public override void InitGame()
        {
            MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(NumberOfExercises);
            MessageSystem.AddListener<NoMoreCharactersToActivateMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<IntroSequenceEndedMessage>(OnIntroSequenceEnded);
        }

        public override void LoadContent()
        {
            _provider = new AirBalloonExerciseProvider();
            _provider.LoadContent();
        }

        private void OnIntroSequenceEnded(IntroSequenceEndedMessage message, object sender)
        {
            _director.Play();
        }

        public void OnStartExerciseAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        private void OnExerciseCompleted(NoMoreCharactersToActivateMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName),
                this);
        }

        public override void EndGame()
        {
            MessageSystem.RemoveListener<NoMoreCharactersToActivateMessage>(OnExerciseCompleted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<IntroSequenceEndedMessage>(OnIntroSequenceEnded);
        }
    }
}
