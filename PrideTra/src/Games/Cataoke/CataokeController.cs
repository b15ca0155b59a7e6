/*
 * Runs a Cataoke game as a fixed run of five exercises. InitGame sizes the progress bar and
 * subscribes, LoadContent creates the exercise provider, and StartGame broadcasts the first
 * exercise, so LoadContent must run before StartGame. Each ExerciseCompletedMessage advances the
 * counter and the progress bar and starts the next exercise until five are done, then broadcasts
 * AllExercisesCompletedMessage. The following EndSequenceEndedMessage reports the game as
 * completed.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;

namespace PrideTra.Games.Cataoke
{
    /// <summary>Contains the logic to do the Cataoke excertises.</summary>
    public class CataokeController : BaseGame
    {
        /// <summary>
        /// Sets both how many exercises are played and how many parts the progress bar has.
        /// </summary>
        private static readonly int _numberOfExercises = 5;

        private CataokeExerciseProvider _provider;
        private int _currentExercise = 0;

        /// <inheritdoc />
        public override GameNames GameName => GameNames.Cataoke;

        /// <inheritdoc />
        public override void InitGame()
        {
            MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(_numberOfExercises);
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
        }

        /// <inheritdoc />
        public override void LoadContent()
        {
            _provider = new CataokeExerciseProvider();
            _provider.LoadContent();
        }

        /// <inheritdoc />
        public override void StartGame()
        {
            StartExercise();
        }

        private void StartExercise()
        {
            // Each call asks the provider for a new exercise and sends it to the other listeners.
            MessageSystem.BroadCastToOthers(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        private void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            _currentExercise++;
            MonoSingleton<UIController>.Instance.ProgressBar.Progress();
            // After the fifth completion the counter is 5, which is not below 5, so the game ends
            // instead of starting another exercise.
            if (_currentExercise < _numberOfExercises)
            {
                StartExercise();
            }
            else
            {
                MessageSystem.BroadCastToOthers(new AllExercisesCompletedMessage(), this);
            }
        }

        private void OnEndSequenceEnded(EndSequenceEndedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }
        
        /// <inheritdoc />
        public override void EndGame()
        {
            // The end-sequence listener goes here; the exercise-completion listener goes only in
            // OnDestroy.
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }
    }
}
