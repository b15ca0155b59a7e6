/*
 * Builds a five-floor tower and a five-part progress bar in InitGame, loads exercise content in
 * LoadContent, and in StartGame broadcasts a start click, then starts the camera once the intro
 * ends. After that it reacts to messages: each floor activation broadcasts an exercise from the
 * provider, each completed exercise advances the progress bar, and the end sequence's end reports
 * the game as completed. LoadContent must run before any floor activates, because _provider is
 * only set there.
 */
using PrideTra.UI;
using PrideTra.Messages;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

namespace PrideTra.Games.Platformer
{
    /// <summary>
    /// Runs five exercises, one per generated floor, and tracks progress per completed exercise.
    /// </summary>
    public sealed class PlatformerController : BaseGame
    {
        /// <summary>
        /// Passed to both the tower and the progress bar.
        /// </summary>
        private static readonly int _numberOfExercises = 5;

        /// <summary>
        /// Six answers per exercise, of which one to three are correct.
        /// </summary>
        public static readonly int NumberOfAnswers = 6;
        /// <summary>
        /// The provider draws the correct-answer count from 1 to this value inclusive, so it must
        /// stay at least 1 and at most NumberOfAnswers.
        /// </summary>
        public static readonly int MaxCorrectAnswers = 3;

        [SerializeField]
        private PlatformerCamera _gameCamera;
        /// <summary>
        /// Found in the scene during InitGame rather than assigned in the inspector, so a Tower
        /// must exist in the scene before InitGame runs.
        /// </summary>
        private Tower _tower;
        private PlatformerExerciseProvider _provider;

        public override GameNames GameName
        {
            get
            {
                return GameNames.Platformer;
            }
        }

        public override void InitGame()
        {
            _tower = FindObjectOfType<Tower>();
            // Also the number of progress bar parts, so both stay in step.
            _tower.BuildTheTower(_numberOfExercises);

            UIController.Instance.ProgressBar.SetPartCount(_numberOfExercises);

            MessageSystem.AddListener<FloorActivatedMessage>(OnFloorActivated);
            MessageSystem.AddListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceDone);
        }

        public override void LoadContent()
        {
            _provider = new PlatformerExerciseProvider();
            _provider.LoadContent();
        }

        public override void StartGame()
        {
            // Subscribed before the broadcast so the intro's end is not missed.
            MessageSystem.AddListener<IntroSequenceEndedMessage>(OnIntroSequenceEnded);
            MessageSystem.BroadCastToAll(new StartClickedMessage(), this);
        }

        private void OnIntroSequenceEnded(IntroSequenceEndedMessage message, object sender)
        {
            // Removed at once so a later intro end does not restart the camera.
            MessageSystem.RemoveListener<IntroSequenceEndedMessage>(OnIntroSequenceEnded);
            // The camera only begins listening once the intro has finished.
            _gameCamera.StartListening();
            MessageSystem.BroadCastToOthers(new PlatformerStartedMessage(), this);
        }

        private void PresentExercise()
        {
            // The exercise goes out in the started message, so other listeners get its words
            // without calling the provider.
            MessageSystem.BroadCastToOthers(new PlatformerExerciseStartedMessage(_provider.GetExercise()), this);
        }

        private void OnExerciseCompleted(PlatformerExerciseCompletedMessage message, object sender)
        {
            UIController.Instance.ProgressBar.Progress();
        }

        private void OnFloorActivated(FloorActivatedMessage message, object sender)
        {
            PresentExercise();
        }

        public override void EndGame()
        {
            MessageSystem.BroadCastToOthers(new PlatformerEndedMessage(), this);

            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceDone);
        }

        private void OnEndSequenceDone(EndSequenceEndedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<FloorActivatedMessage>(OnFloorActivated);
            // Removing this again covers the case where the object is destroyed before the intro
            // ends.
            MessageSystem.RemoveListener<IntroSequenceEndedMessage>(OnIntroSequenceEnded);
            MessageSystem.RemoveListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceDone);
        }
    }
}
