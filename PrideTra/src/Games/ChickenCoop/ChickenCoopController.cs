/*
 * Runs the chicken coop game as a chain of messages. StartGame broadcasts the first exercise from
 * the provider, and each ExerciseCompletedMessage either starts another exercise or ends the game.
 * The end sequence's completion is then passed on as a GameCompletedMessage. InitGame must run
 * before completions arrive, since it registers the listeners, and LoadContent must run before
 * StartGame, since StartExercise uses the provider it creates.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;

namespace PrideTra.Games.ChickenCoop
{
    /// <summary>
    /// Runs five exercises in a row, moves the progress bar on after each, then starts the end
    /// sequence.
    /// </summary>
    public class ChickenCoopController : BaseGame
    {
        /// <summary>
        /// Rises by one per ExerciseCompletedMessage and is compared with _numberOfExercises to
        /// choose between the next exercise and the end; with 5, the fifth completion ends the
        /// game.
        /// </summary>
        private int _completedExerciseCount;

        private static readonly int _numberOfExercises = 5;

        private ChickenCoopExerciseProvider _provider;

        public override GameNames GameName
        {
            get
            {
                return GameNames.ChickenCoop;
            }
        }

        public override void InitGame()
        {   
            // The progress bar gets one part per exercise.
            UIController.Instance.ProgressBar.SetPartCount(_numberOfExercises);
            
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<EndSequenceCompletedMessage>(OnEndSequenceCompleted);
        }

        public override void LoadContent()
        {
            _provider = new ChickenCoopExerciseProvider();
            _provider.LoadContent();
        }

        public override void StartGame()
        {
            StartExercise();
        }

        private void StartExercise()
        {
            var exercise = _provider.GetExercise();

            Debug.LogFormat( exercise.GetDebugString());

            MessageSystem.BroadCastToAll<ExerciseStartedMessage>(new ExerciseStartedMessage(exercise), this);
        }

        private void OnExerciseCompleted( ExerciseCompletedMessage message, object sender)
        {
            _completedExerciseCount++;    
            
            UIController.Instance.ProgressBar.Progress();

            // The next exercise starts at once; the chicks show their own disappear and appear
            // transitions.
            if (_completedExerciseCount < _numberOfExercises)
            {
                StartExercise();
            }
            else
            {
                AudioMixerController.Instance.StopBackgroundMusic();
                // Sent only after the fifth completion; EndSequenceHandler later answers with
                // EndSequenceCompletedMessage.
                MessageSystem.BroadCastToOthers<ChickenCoopEndedMessage>( new ChickenCoopEndedMessage(), this);
            }
        }

        private void OnEndSequenceCompleted(EndSequenceCompletedMessage message, object sender)
        {
            // Passes the end-sequence completion on as this game's completion, tagged with
            // GameNames.ChickenCoop.
            MessageSystem.BroadCastToOthers<GameCompletedMessage>(new GameCompletedMessage(GameName), this);
        }

        public override void EndGame()
        {            
            // Only the end-sequence listener is removed here; the exercise-completion listener
            // stays registered until OnDestroy, which removes both.
            MessageSystem.RemoveListener<EndSequenceCompletedMessage>(OnEndSequenceCompleted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.RemoveListener<EndSequenceCompletedMessage>(OnEndSequenceCompleted);
        }
    }
}
