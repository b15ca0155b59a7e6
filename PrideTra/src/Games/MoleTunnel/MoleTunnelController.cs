/*
 * Runs a round of five exercises through messages. StartGame resets the static counter and
 * broadcasts the first exercise, and a clicked present records whether it was correct. When
 * feedback arrives after a correct answer, the exercise is reported complete and progress
 * advances; after the fifth, AllExercisesCompleted goes out. The next exercise starts only once
 * the mole reports MoleLanded. InitGame must run first, since it subscribes the handlers and
 * creates the observer that OnDestroy releases.
 */
using UnityEngine;
using PrideTra.Messages;
using PrideTra.Helpers;
using PrideTra.UI;

namespace PrideTra.Games.MoleTunnel
{
	public class MoleTunnelController : BaseGame
	{
        /// <summary>
        /// Static, so the value is shared across instances; StartGame resets it to 0.
        /// </summary>
        public static int CurrentExercise;

        public static readonly int numberOfExercises = 5;

        private MoleTunnelExerciseProvider _provider;
        private bool _correctAnswerWasGiven;

		private StateObserver _stateObserver;

		public override GameNames GameName {
			get {
				return GameNames.MoleTunnel;
			}
		}

		public override void InitGame()
		{
			_stateObserver = new StateObserver();
			MonoSingleton<UIController>.Instance.ProgressBar.SetPartCount(numberOfExercises);
			MessageSystem.AddListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.AddListener<GirlFriendGaveFeedbackMessage>(OnGirlfriendGaveFeedback);
            MessageSystem.AddListener<MoleLandedMessage>(OnMoleLanded);
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
		}

        public override void LoadContent()
        {
            _provider = new MoleTunnelExerciseProvider();
            _provider.LoadContent();
        }
        

		public override void StartGame()
		{
            CurrentExercise = 0;
            StartNewExercise();
		}

        private void StartNewExercise()
        {
            ExerciseStartedMessage message = new ExerciseStartedMessage(_provider.GetExercise());
            _correctAnswerWasGiven = false;
            MessageSystem.BroadCastToOthers(message, this);
        }

        private void OnPresentClicked(PresentClickedMessage message, object sender)
        {
            Gift gift = sender as Gift;
            // Overwritten on every click, so only the last clicked present decides.
            _correctAnswerWasGiven = gift.IsCorrect;
        }

        private void OnGirlfriendGaveFeedback(GirlFriendGaveFeedbackMessage message, object sender) 
        {
            // The feedback message's own WasPositiveFeedback is not read; progress depends only on
            // the recorded answer.
            if(_correctAnswerWasGiven)
            {
                // Sent before the increment, so ExerciseNumber is the 0-based index just finished:
                // finishing the fifth sends 4, then CurrentExercise becomes 5 and equals
                // numberOfExercises.
                var exerciseDoneMessage = new ExerciseCompletedMessage(CurrentExercise);
                MessageSystem.BroadCastToOthers(exerciseDoneMessage, this);
                CurrentExercise++;

                MonoSingleton<UIController>.Instance.ProgressBar.Progress();

                if(CurrentExercise == numberOfExercises)
                {
                    MessageSystem.BroadCastToOthers(new AllExercisesCompletedMessage(), this);
                }
            }
        }

        private void OnMoleLanded(MoleLandedMessage message, object sender)
        {
            // After a wrong answer the mole still lands, but no new exercise starts; after the
            // fifth exercise the counter check stops it.
            if(_correctAnswerWasGiven && CurrentExercise < numberOfExercises)
            {
                StartNewExercise();
            }
        }

        private void OnEndSequenceEnded(EndSequenceEndedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new GameCompletedMessage(GameName), this);
        }
        
        public override void EndGame()
        {
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
        }

		private void OnDestroy()
		{
            _stateObserver.Destroy();
            _stateObserver = null;
            
            MessageSystem.RemoveListener<GirlFriendGaveFeedbackMessage>(OnGirlfriendGaveFeedback);
            MessageSystem.RemoveListener<MoleLandedMessage>(OnMoleLanded);
            MessageSystem.RemoveListener<PresentClickedMessage>(OnPresentClicked);
            MessageSystem.RemoveListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
		}
	}
}
