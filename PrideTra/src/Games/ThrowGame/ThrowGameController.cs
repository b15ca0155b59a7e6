/*
 * Runs the throw game as a fixed series of five exercises. The expected order is InitGame, which
 * sizes the progress bar and subscribes, then LoadContent, which builds the provider, then
 * StartGame, which resets the count and sends the first exercise. Each completed exercise advances
 * the progress bar. It then either sends a new exercise from the provider or, at five, broadcasts
 * AllExercisesCompletedMessage. The controller's own listener turns that into a
 * GameCompletedMessage carrying GameName.
 */
using RenlaLor.ThrowGame;
using UnityEngine;
using PrideTra.Messages;
using PrideTra.UI;
using PrideTra.Helpers;

namespace PrideTra.Games.ThrowGame
{
    public sealed class ThrowGameController : BaseGame
    {
        #region Public Methods
        public override void InitGame()
        {
            // One progress bar part per exercise, so the bar fills exactly when the fifth
            // completion arrives.
            UIController.Instance.ProgressBar.SetPartCount(_numberOfExercises);

            MessageSystem.AddListener<ThrowGameExerciseCompleted>(OnThrowGameExerciseEnded);
            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }
        public override void LoadContent()
        {
            _provider = new ThrowGameExerciseProvider();
            _provider.LoadContent();
        }
        public override void StartGame()
        {
            _exercisesCompleted = 0;
            PresentExercise();
        }
        
        #endregion

        #region Private Methods
        private void OnThrowGameExerciseEnded(ThrowGameExerciseCompleted msg, object sender)
        {
            // The count rises before the comparison. After the fifth completion it equals
            // _numberOfExercises, so no sixth exercise is presented.
            _exercisesCompleted += 1;

            UIController.Instance.ProgressBar.Progress();

            if (_exercisesCompleted < _numberOfExercises)
            {
                PresentExercise();
            }
            else
            {
                // This goes to all rather than to others, and OnAllExercisesCompleted listens for
                // it, so completion is relayed as GameCompletedMessage.
                MessageSystem.BroadCastToAll(new AllExercisesCompletedMessage(), this);
            }
        }

        private void PresentExercise()
        {
            // Each call asks the provider for a new question, so _provider must be created by
            // LoadContent before StartGame runs.
            MessageSystem.BroadCastToOthers(new StartThrowGameExerciseMessage(_provider.GetExercise()), this);
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }
        public override void EndGame()
        {
            // Only the completion listener is removed here; the exercise-completed listener stays
            // until OnDestroy.
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }
        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ThrowGameExerciseCompleted>(OnThrowGameExerciseEnded);
        }
        #endregion

        #region Properties
        public override GameNames GameName { get { return GameNames.ThrowGame; } }
        /// <summary>
        /// Static, and read by ThrowGameExerciseProvider.CreateExercise to decide whether a
        /// question shows a word or a letter.
        /// </summary>
        public static ThrowGameMode Mode { get; set; }
        #endregion

        #region Fields
        public const int NbAnswerSetups = 4;
        private ThrowGameExerciseProvider _provider;
        private static readonly int _numberOfExercises = 5;
        private int _exercisesCompleted;
        #endregion
    }
}
