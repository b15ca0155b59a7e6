/*
 * Drives the rafting game's overall flow. It loads exercises through the provider, sets the
 * progress bar to a fixed question count, and keeps a static GameState that other components read.
 * Message handlers move the state from PickingMouse to ReadingStory when a mouse is chosen, to
 * EndSequence when the exercise completes, and back to None when the end sequence finishes. At
 * that point it broadcasts GameCompletedMessage. LoadContent must run before StartGame, because
 * StartGame asks the provider for an exercise.
 */
using UnityEngine;
using PrideTra.Messages;
using PrideTra.Helpers;
using PrideTra.Audio;
using PrideTra.UI;
using DG.Tweening;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class RaftingCrewController : BaseGame
    {
        /// <summary>
        /// Number of questions per game. ShoreController also reads it to decide when the exercise
        /// is complete.
        /// </summary>
        public static readonly int NbQuestions = 4;

        /// <summary>
        /// Cruising speed given to TerrainMover. Wave divides the current speed by it to scale its
        /// height.
        /// </summary>
        public static readonly float BaseTerrainSpeed = 2.5f;

        private RaftingCrewProvider _provider;

        /// <summary>
        /// Static so that components such as the camera can read it without holding a reference to
        /// the controller.
        /// </summary>
        public static RaftingCrewState GameState { get; private set; }

        public override GameNames GameName { get { return GameNames.RaftingCrew; } }

        public override void InitGame()
        {
            GameState = RaftingCrewState.None;

            MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(NbQuestions);

            MessageSystem.AddListener<QuestionStartedMessage>(OnQuestionStarted, null);
            MessageSystem.AddListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft, null);

            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);

            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);

            TerrainMover.ChangeSpeed(BaseTerrainSpeed, 0f);
        }

        public override void LoadContent()
        {
            _provider = new RaftingCrewProvider();
            _provider.LoadContent();
        }

		public override void StartGame()
        {
            GameState = RaftingCrewState.PickingMouse;
            MessageSystem.BroadCastToOthers(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        void OnQuestionStarted(QuestionStartedMessage message, object sender)
        {
            GameState = RaftingCrewState.PickingMouse;
        }

        void OnMouseSelectedForRaft(MouseSelectedForRaftMessage message, object sender)
        {
            GameState = RaftingCrewState.ReadingStory;
        }

        void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            GameState = RaftingCrewState.EndSequence;
        }

        void OnEndSequenceEnded(EndSequenceEndedMessage message, object sender)
        {
            // Reset to None before the completion broadcast, so listeners see the game as idle.
            GameState = RaftingCrewState.None;

            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }

        public override void EndGame()
        {
            // Only the end-sequence listener is removed here. The others stay until OnDestroy,
            // which removes this one again as well.
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<QuestionStartedMessage>(OnQuestionStarted, null);
            MessageSystem.RemoveListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft, null);
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);
        }
    }
}
