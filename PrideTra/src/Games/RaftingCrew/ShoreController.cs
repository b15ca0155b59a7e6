/*
 * Runs the shore phase of each question. On exercise start it takes the answer list and starts the
 * first question. Starting a question announces QuestionStartedMessage, brings the terrain to a
 * stop, and after the stop time spawns three mice, each carrying the next answer. Selecting a
 * mouse shows the story instruction and restores cruising speed. Each Continue click advances the
 * progress bar and either starts the next question or, after NbQuestions, broadcasts
 * ExerciseCompletedMessage. Its trigger reports any mouse that enters it as above water.
 */
using PrideTra.Messages;
using UnityEngine;
using System.Collections.Generic;
using PrideTra.UI;
using PrideTra.Helpers;
using System.Collections;

namespace PrideTra.Games.RaftingCrew
{
    public sealed class ShoreController : MonoBehaviour
    {
        [SerializeField]
        private Mouse _mousePrefab;

        private static readonly int _nbAnswersPerQuestion = 3;

        private List<RaftingCrewAnswer> _answers;

        private static readonly float _spaceBetweenMice = 1.5f;

        private static readonly Vector3 _startSpawnPosition = new Vector3(0f, 0.7f, -13f);

        private static readonly float _boatStopTime = 3f;

        /// <summary>
        /// Starts at 1, so the answer at index 0 is never given to a mouse. Each question uses
        /// three consecutive answers, so four questions read indices 1 to 12 and need at least 13
        /// answers.
        /// </summary>
        private int _currentAnswerIndex = 1;

        private int _currentQuestion = 0;

        void Awake()
        {
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.AddListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft, null);
            MessageSystem.AddListener<ContinueClickedMessage>(OnContinueClicked, null);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.RemoveListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft, null);
            MessageSystem.RemoveListener<ContinueClickedMessage>(OnContinueClicked, null);
        }

        void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _answers = message.Exercise.Answers;
            StartQuestion();
        }

        private void StartQuestion()
        {
            MessageSystem.BroadCastToOthers(new QuestionStartedMessage(), this);
            // The same constant is used for the terrain change and as the spawn delay, so changing
            // it moves both together.
            TerrainMover.ChangeSpeed(0f, _boatStopTime);
            StartCoroutine(DoSpawnMice(_boatStopTime));
        }

        private IEnumerator DoSpawnMice(float delay)
        {
            yield return new WaitForSeconds(delay);

            for (int i = 0; i < _nbAnswersPerQuestion; ++i)
            {
                var mouse = Instantiate(_mousePrefab);
                mouse.SetAnswer(_answers[_currentAnswerIndex]);

                // Places the mice in a row around the start point, at x offsets -1.5, 0 and 1.5
                // for i = 0, 1 and 2.
                mouse.Initialize(ElviTraStateName.GoingToShore, _startSpawnPosition + Vector3.right * (i * _spaceBetweenMice - _spaceBetweenMice));

                _currentAnswerIndex++;
            }
        }
        
        void OnMouseSelectedForRaft(MouseSelectedForRaftMessage message, object sender)
        {
            MonoSingleton<UIController>.Instance.ProgressBar.ShowMessage("raftingcrew_tellstoryinstruction");
            TerrainMover.ChangeSpeed(RaftingCrewController.BaseTerrainSpeed, 0.5f);
        }

        private void OnContinueClicked(ContinueClickedMessage message, object sender)
        {
            // The count goes up before the check. With 4 questions, the fourth click reaches 4 and
            // completes the exercise instead of starting a fifth question.
            _currentQuestion++;
            MonoSingleton<UIController>.Instance.ProgressBar.Progress();

            if(_currentQuestion < RaftingCrewController.NbQuestions)
            {
                StartQuestion();
            }
            else
            {
                MessageSystem.BroadCastToOthers(new ExerciseCompletedMessage(), this);
            }
        }        

        private void OnTriggerEnter(Collider other)
        {
            var mouse = other.GetComponent<Mouse>();

            // Only colliders that carry a Mouse component are reported.
            if (mouse != null)
            {
                MessageSystem.BroadCastToAll(new MouseArrivedAboveWaterMessage(mouse), this);
            }
        }
    }
}
