/*
 * Slides the subject text panel on and off screen with a HorizontalSpringMover. An
 * ExerciseStartedMessage sets the label and brings the panel in when the subject text isn't empty.
 * A correct answer or passing the final arch sends it off. Its on-screen spot is its scene
 * position recentred on the main camera's x, and it starts out heading off screen.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.Games.BicycleRace
{
    [RequireComponent(typeof(HorizontalSpringMover))]
    public class SubjectTextPanel : MonoBehaviour
    {
        /// <summary>
        /// Static and overwritten by each instance's Awake; it restores the normal stiffness when
        /// the panel comes on screen.
        /// </summary>
        private static float _defaultStiffness;
        private static readonly float _offscreenOffset = 11;
        private static readonly float _offscreenStiffness = 0.00125f;

        private HorizontalSpringMover _springMover;
        private Text _subjectTextLabel;
        private Vector3 _defaultPosition;

        private void Awake()
        {
            _springMover = GetComponent<HorizontalSpringMover>();
            _defaultStiffness = _springMover.Stiffness;

            _subjectTextLabel = this.SafeGetChildComponent<Text>(false);

            MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<FinalArchPassedMessage>(OnFinalArchPassed);
        }

        private void OnDestroy()
        {

            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnCorrectAnswerGiven);
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<FinalArchPassedMessage>(OnFinalArchPassed);
        }

        private void Start()
        {
            _defaultPosition = transform.position;
            _defaultPosition.x = Camera.main.transform.position.x;

            GoOffscreen();
        }

        private void FixedUpdate()
        {
            _springMover.UpdateSpring(float.MaxValue, float.MaxValue);
        }

        private void OnCorrectAnswerGiven(CorrectAnswerGivenMessage message, object sender)
        {
            GoOffscreen();
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            // Set even when empty, so a subject-less exercise clears the old text while the panel
            // stays off.
            _subjectTextLabel.text = message.Exercise.SubjectText;
            if(!string.IsNullOrEmpty(message.Exercise.SubjectText)) GoOnScreen();
        }

        private void GoOnScreen()
        {
            _springMover.Stiffness = _defaultStiffness;
            _springMover.TargetPosition = _defaultPosition;
        }

        private void GoOffscreen()
        {
            // Off screen is 11 units left of the default position, reached with the slower
            // offscreen stiffness.
            _springMover.Stiffness = _offscreenStiffness;
            _springMover.TargetPosition = _defaultPosition + Vector3.left * _offscreenOffset;
        }

        private void OnFinalArchPassed(FinalArchPassedMessage message, object sender)
        {
            GoOffscreen();
        }
    }
}
