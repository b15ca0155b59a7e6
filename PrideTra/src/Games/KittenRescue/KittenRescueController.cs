/*
 * Runs the game's sequence of exercises over the shared message bus. InitGame sets the progress
 * bar to NbExercises parts and subscribes. LoadContent must run before StartGame, because
 * StartExercise draws from the provider it creates. Each RescueTeamRiseCompleteMessage counts one
 * finished exercise and advances the bar. It then broadcasts the next ExerciseStartedMessage, or
 * AllExercisesCompletedMessage after the last one. The later EndSequenceEndedMessage becomes
 * GameCompletedMessage for this game.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public class KittenRescueController : BaseGame
    {
        #region Fields
        /// <summary>
        /// Number of exercises per session, also used as the progress bar's part count.
        /// </summary>
        public static readonly int NbExercises = 5;

        private KittenRescueExerciseProvider _provider;
        private int _currentExercise;
        private StateObserver _stateObserver;
        #endregion

        #region Properties

        public override GameNames GameName => GameNames.KittenRescue;

        #endregion

        public override void InitGame()
        {
            _stateObserver = new StateObserver();
            MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(NbExercises);

            MessageSystem.AddListener<RescueTeamRiseCompleteMessage>(OnRescueTeamRiseComplete, null);
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);
        }

        public override void LoadContent()
        {
            _provider = new KittenRescueExerciseProvider();
            _provider.LoadContent();
        }

        public override void StartGame()
        {
            StartExercise();
        }

        private void StartExercise()
        {
            // Each call takes the provider's next exercise, which the provider reshuffles when its
            // list runs out.
            MessageSystem.BroadCastToAll(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        private void OnRescueTeamRiseComplete(RescueTeamRiseCompleteMessage message, object sender)
        {
            _currentExercise++;
            MonoSingleton<UIController>.Instance.ProgressBar.Progress();

            // Example: after the fifth rise _currentExercise is 5, so 5 < 5 fails and the
            // completion message is sent instead.
            if(_currentExercise < NbExercises)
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

        public override void EndGame()
        {
            // EndGame drops only the end-sequence listener; the rise listener stays until
            // OnDestroy.
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);
        }

        private void OnDestroy()
        {
            // Requires InitGame to have run, since _stateObserver is created there.
            _stateObserver.Destroy();
            _stateObserver = null;
            MessageSystem.RemoveListener<RescueTeamRiseCompleteMessage>(OnRescueTeamRiseComplete, null);
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded, null);
        }
    }
}
