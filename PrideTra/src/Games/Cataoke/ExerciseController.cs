/*
 * Runs a cataoke exercise entirely through messages. On ExerciseStartedMessage it stores the
 * exercise in a static field, fills the screen text and the question board, and plays the director
 * forward or reversed when the answer style changes, announcing CameraMoveCompletedMessage after
 * the director's duration. A question completes either through the screen's
 * QuestionCompletedMessage or after four AnswerBoardEndOfQuestionAnimDone messages, and that
 * becomes ExerciseCompletedMessage for the others. When all exercises finish it clears both
 * displays, reverses the camera if needed, then announces ReadyForEndSequenceMessage.
 */
using System.Collections;
using System.Collections.Generic;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Cataoke
{
    /// <summary>The logic to handle a cataoke exercise.</summary>
	public sealed class ExerciseController : MonoBehaviour
    {
        [SerializeField]
        private QuestionBoard _questionBoard = null;

        [SerializeField]
        private ElviTraDirector _director = null;
        
        /// <summary>
        /// Found once in Awake; SetText calls assume it is there.
        /// </summary>
        private CataokeScreen _cataokeScreen;
        /// <summary>
        /// Starts false, so a first question whose answers are part of the text plays the director
        /// forward, and one that is not moves no camera.
        /// </summary>
        private bool _wasLastAnswerPartOfText;

        /// <summary>
        /// Static so CataokeScreen can read AnswersArePartOfText; it stays null until the first
        /// ExerciseStartedMessage sets it.
        /// </summary>
        public static CataokeExercise CurrentExercise;
        
        /// <summary>
        /// Counts lowered answer boards for the current question only.
        /// </summary>
        private int _boardsLoweredCount = 0;
        
        /// <summary>Does the current exercise's answers form a sentence?</summary>
        public static bool AnswersArePartOfText => CurrentExercise.AnswersArePartOfText;

        private void Awake()
        {
            // A missing screen is only logged; Awake still registers every listener.
            _cataokeScreen = FindObjectOfType<CataokeScreen>();
            if (_cataokeScreen == null)
            {
                Debug.LogError("The scene is missing a CataokeScreen script.");
            }
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<QuestionCompletedMessage>(OnQuestionCompleted);
            MessageSystem.AddListener<AnswerBoardEndOfQuestionAnimDone>(OnAnswerBoardLoweringCompleted);
            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<QuestionCompletedMessage>(OnQuestionCompleted);
            MessageSystem.RemoveListener<AnswerBoardEndOfQuestionAnimDone>(OnAnswerBoardLoweringCompleted);
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnAllExercisesCompleted);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            CurrentExercise = message.Exercise;
            ShowQuestion();
        }

        private void ShowQuestion()
        {
            _cataokeScreen.SetText(CurrentExercise.Text);
            _questionBoard.SetQuestion(CurrentExercise.Question, CurrentExercise.Audio);
            _boardsLoweredCount = 0;
            
            float delay = 0;
            // The camera moves only when the answer style changes between questions; otherwise
            // delay stays 0 and the move-completed message follows at once.
            if (AnswersArePartOfText)
            {
                if (!_wasLastAnswerPartOfText)
                {
                    MessageSystem.BroadCastToAll(new CameraMoveStartedMessage(), this);
                    // Waiting the director's full duration makes CameraMoveCompletedMessage arrive
                    // when the camera move ends.
                    delay = (float)_director.duration;
                    _director.Play();
                }
            }
            else if (_wasLastAnswerPartOfText)
            {
				MessageSystem.BroadCastToAll(new CameraMoveStartedMessage(), this);
                delay = (float)_director.duration;
                _director.Play(playReversed: true);
            }
            
            // Stored after the comparison so the next question compares against this one.
            _wasLastAnswerPartOfText = AnswersArePartOfText;
            MessageSystem.BroadCastToAll(new QuestionStartedMessage(), this);
            StartCoroutine(DoWaitToCallCameraDone(delay));
        }

        private IEnumerator DoWaitToCallCameraDone(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            MessageSystem.BroadCastToAll(new CameraMoveCompletedMessage(), this);
        }

        private void OnQuestionCompleted(QuestionCompletedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new ExerciseCompletedMessage(), this);
        }

        private void OnAnswerBoardLoweringCompleted(AnswerBoardEndOfQuestionAnimDone message, object sender)
        {
            _boardsLoweredCount += 1;
            // Exactly four lowered boards complete the question; the count resets in ShowQuestion.
            if (_boardsLoweredCount == 4)
            {
                // Broadcast to all, so this controller's own OnQuestionCompleted also receives it
                // and sends ExerciseCompletedMessage.
                MessageSystem.BroadCastToAll(new QuestionCompletedMessage(), this);
            }
        }

        private void OnAllExercisesCompleted(AllExercisesCompletedMessage message, object sender)
        {
            // No audio is passed, so clearing the question plays no sound.
            _questionBoard.SetQuestion(string.Empty);
            _cataokeScreen.SetText(string.Empty);
            
            float delay = 0;
            // The camera is moved back before the end sequence if the last question used the
            // screen text.
            if (_wasLastAnswerPartOfText)
            {
                // Same wait as in ShowQuestion, so the end sequence starts only after the camera
                // has returned.
                delay = (float) _director.duration;
                _director.Play(playReversed: true);
            }

            StartCoroutine(DoBroadcastEndSequenceMessage(delay));
        }

        private IEnumerator DoBroadcastEndSequenceMessage(float delay)
        {
	        yield return new WaitForSeconds(delay);
            MessageSystem.BroadCastToAll(new ReadyForEndSequenceMessage(), this);
        }
    }
}
