/*
 * Runs one exercise floor. On activation it activates the interior, gives each platform the floor
 * level, unfolds the platforms one by one with a delay, subscribes to exercise messages and
 * announces itself. The exercise-start message gives each platform an answer and the interior the
 * question; the question-given message makes platforms clickable. Correct picks are counted until
 * they reach the exercise's count, then the bear jumps across every correct platform and
 * completion is broadcast. A wrong pick resets the count and sends the bear along the selected
 * path up to the wrong platform; a collapse returns it to its start spot.
 */
using PrideTra.Messages;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public sealed class Floor : BaseFloor
    {
        #region Serialized Variables

        [SerializeField] private Platform[] _platforms;
        [SerializeField] private float _platformUnfoldDelay = 0.25f;

        #endregion


        #region Unity variables

        private Interior _interior;

        #endregion


        #region Exercise-handling Variables

        /// <summary>
        /// Correct picks in the current attempt; a wrong answer sets it back to zero.
        /// </summary>
        private int _correctAnswersGiven;
        private PlatformerExercise _currentExercise;
        
        #endregion
        
        #region Setup and destroy

        public void SetInterior(Interior interior)
        {
            _interior = interior;
        }

        private void OnDestroy()
        {
            // Unsubscribes everything OnActivated added, covering a floor destroyed while its
            // exercise is still running.
            MessageSystem.RemoveListener<PlatformerExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.RemoveListener<CorrectAnswerSelectedMessage>(OnCorrectAnswerClicked);
            MessageSystem.RemoveListener<WrongAnswerSelectedMessage>(OnWrongAnswerClicked);
            MessageSystem.RemoveListener<PlatformCollapsesMessage>(OnPlatformCollapses);
            MessageSystem.RemoveListener<QuestionGivenMessage>(OnQuestionGiven);
        }

        #endregion

        #region Interface Implementations

        protected override void OnActivated()
        {
            // SetInterior must have been called first, or this throws on a null _interior.
            _interior.Activate();
            SetPlatformFloorInformation();

            // Unfolding runs as a coroutine, so the listeners below are added in this same frame,
            // before most platforms have opened.
            StartCoroutine(OpenPlatforms());

            MessageSystem.AddListener<PlatformerExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.AddListener<CorrectAnswerSelectedMessage>(OnCorrectAnswerClicked);
            MessageSystem.AddListener<WrongAnswerSelectedMessage>(OnWrongAnswerClicked);
            MessageSystem.AddListener<PlatformCollapsesMessage>(OnPlatformCollapses);
            MessageSystem.AddListener<QuestionGivenMessage>(OnQuestionGiven);

            MessageSystem.BroadCastToOthers(new FloorActivatedMessage(), this);
        }

        #endregion


        #region Message Handling

        private void OnExerciseCompleted(PlatformerExerciseCompletedMessage message, object sender)
        {
            // The start listener was already dropped in OnExerciseStarted. This drops the rest, so
            // the floor ignores answers once any exercise-completed message arrives, including the
            // one it sends itself.
            MessageSystem.RemoveListener<PlatformerExerciseCompletedMessage>(OnExerciseCompleted);
            MessageSystem.RemoveListener<CorrectAnswerSelectedMessage>(OnCorrectAnswerClicked);
            MessageSystem.RemoveListener<WrongAnswerSelectedMessage>(OnWrongAnswerClicked);
            MessageSystem.RemoveListener<PlatformCollapsesMessage>(OnPlatformCollapses);
            MessageSystem.RemoveListener<QuestionGivenMessage>(OnQuestionGiven);
        }

        private void OnExerciseStarted(PlatformerExerciseStartedMessage message, object sender)
        {
            _currentExercise = message.Exercise;

            // Platform i gets answer i, so Answers needs at least as many entries as there are
            // platforms; extra answers are ignored.
            for (var i = 0; i < _platforms.Length; i++)
            {
                string answer = _currentExercise.Answers[i];
                // A platform is correct when its answer text equals the question text.
                bool isCorrect = answer == _currentExercise.Question;
                _platforms[i].SetAnswer(answer, isCorrect);
            }

            _interior.SetQuestion(_currentExercise);

            // Only the first start message after activation configures this floor.
            MessageSystem.RemoveListener<PlatformerExerciseStartedMessage>(OnExerciseStarted);
        }

        #endregion


        #region Handling the platforms

        private void SetPlatformFloorInformation()
        {
            foreach (Platform platform in _platforms)
            {
                platform.SetPlatformFloorInformation(FloorLevel);
            }
        }

        private IEnumerator OpenPlatforms()
        {
            foreach (Platform platform in _platforms)
            {
                platform.UnFold();
                // With four platforms and the 0.25 s default, the last one unfolds 0.75 s after
                // the first.
                yield return new WaitForSeconds(_platformUnfoldDelay);
            }
        }

        private void OnQuestionGiven(QuestionGivenMessage message, object sender)
        {
            SetPlatformsClickable(true);
        }

        
        private void SetPlatformsClickable(bool clickable)
        {
            foreach (Platform platform in _platforms)
            {
                platform.SetClickable(clickable);
            }
        }
        
        private void OnCorrectAnswerClicked(CorrectAnswerSelectedMessage message, object sender)
        {
            ++_correctAnswersGiven;

            // Exact equality makes the final jump start once, on the pick that reaches
            // CorrectAnswerCount.
            if(_correctAnswersGiven == _currentExercise.CorrectAnswerCount)
            {
                MessageSystem.BroadCastToAll(new AllCorrectAnswersSelectedMessage(), this);

                // Targets follow platform array order, not the order in which they were picked.
                var targetPoints = _platforms.Where(p => p.IsCorrectAnswer).Select(p => p.JumpTarget).ToList();
                SetPlatformsClickable(false);

                // Completion is broadcast only after the whole chain of jumps has landed.
                Bear.Jump(targetPoints, jumpCompleted: () =>  {
                    MessageSystem.BroadCastToAll(new PlatformerExerciseCompletedMessage(), this);
                });
            }
        }

        private void OnWrongAnswerClicked(WrongAnswerSelectedMessage message, object sender)
        {
            _correctAnswersGiven = 0;
            var targetPoints = new List<Transform>();
            // Walks selected, unfolded platforms in array order and stops after the first wrong
            // one, so the bear ends on the wrong platform. If none of them is wrong, every one is
            // included.
            foreach (Platform p in _platforms)
            {
                if (p.Selected && p.UnFolded)
                {
                    targetPoints.Add(p.JumpTarget);
                    if (!p.IsCorrectAnswer)
                    {
                        break;
                    }
                }
            }

            // The bear stays a child of the last platform it reached.
            Bear.Jump(targetPoints, parentToLastPoint: true);
            SetPlatformsClickable(false);
        }

        private void OnPlatformCollapses(PlatformCollapsesMessage message, object sender)
        {
            // Turns the bear round before it jumps back to the start spot.
            Bear.Rotate();
            Bear.Jump(StartSpot, jumpCompleted: () => {
                // Clicking is re-enabled only once the bear has landed. Correct selections are
                // cleared and wrong ones are left selected.
                SetPlatformsClickable(true);
                
                foreach (Platform p in _platforms)
                {
                    if(p.IsCorrectAnswer && p.Selected) 
                    {
                        p.Deselect();
                    }
                }});
        }

        #endregion
    }
}
