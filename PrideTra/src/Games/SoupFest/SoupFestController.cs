/*
 * Runs a SoupFest game as a series of concepts. InitGame sizes the progress bar and subscribes to
 * messages, LoadContent builds the provider, and StartGame broadcasts the exercise. When the bear
 * first finishes speaking, the first concept starts. Each CorrectSoupFeedbackDone advances the bar
 * and starts the next concept until the limit is reached, and then the exercise is reported
 * complete. When the end sequence finishes, the game is reported complete.
 */
using PrideTra.Messages;
using PrideTra.UI;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    public sealed class SoupFestController : BaseGame
    {
        /// <summary>
        /// The upper bound on concepts per game, and also the number of progress-bar parts.
        /// </summary>
        private readonly int _numberOfConcepts = 5;
        
        private SoupFestExerciseProvider _provider;
        private int _currentConcept;
        private bool _exerciseStarted;

        public override GameNames GameName
        {
            get
            {
                return GameNames.SoupFest;
            }
        }

        public override void InitGame()
        {
            UIController.Instance.ProgressBar.SetPartCount(_numberOfConcepts);

            MessageSystem.AddListener<BearIsDoneSpeakingMessage>(OnBearIsDoneSpeaking);
            MessageSystem.AddListener<CorrectSoupFeedbackDone>(OnConceptCompleted);
            MessageSystem.AddListener<EndSequenceEndedMessage>(OnEndSequenceEnded);
        }

        public override void LoadContent()
        {
            _provider = new SoupFestExerciseProvider();
            _provider.LoadContent();
        }

        public override void StartGame()
        {
            MessageSystem.BroadCastToOthers(new ExerciseStartedMessage(_provider.GetExercise()), this);
        }

        private void OnBearIsDoneSpeaking(BearIsDoneSpeakingMessage message, object sender)
        {
            // Only the first time the bear finishes speaking starts concept play; later speech
            // endings are ignored here.
            if (!_exerciseStarted)
            {
                _exerciseStarted = true;
                StartConcept();
            }
        }

        private void StartConcept()
        {
            // Indexes the provider's Concepts list, which CreateExercise fills and shuffles.
            MessageSystem.BroadCastToOthers(new ConceptStartedMessage(_provider.Concepts[_currentConcept]), this);
        }

        private void OnConceptCompleted(IMessage message, object sender)
        {
            _currentConcept++;
            
            UIController.Instance.ProgressBar.Progress();

            // The limit is the smaller of 5 and the number of concepts. With 8 concepts the
            // exercise completes after the fifth. With 3 it completes after the third, when
            // _currentConcept is 3 and 3 < 3 fails.
            if (_currentConcept < Mathf.Min(_numberOfConcepts, _provider.Concepts.Count))
            {
                StartConcept();
            }
            else
            {
                MessageSystem.BroadCastToOthers(new ExerciseCompletedMessage(), this);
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
            MessageSystem.RemoveListener<BearIsDoneSpeakingMessage>(OnBearIsDoneSpeaking);
            MessageSystem.RemoveListener<CorrectSoupFeedbackDone>(OnConceptCompleted);
        }
    }
}
