/*
 * A character that walks in and out through animator triggers and presents the current exercise.
 * Its text balloon is hidden during both walks. OnAnimatedInAnimEvent then shows the question and
 * audio from Exercise and broadcasts QuestionGivenMessage, so Exercise must be set before that
 * point.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    [RequireComponent(typeof(Animator))]
    public sealed class QuestionGiver : MonoBehaviour
    {
        private TextBalloon _textBalloon;
        private Animator _animator;

        public PlatformerExercise Exercise { get; set; }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        private void Start()
        {
            // Found in Start, inactive children included, so AnimateIn or AnimateOut must not run
            // before Start.
            _textBalloon = GetComponentInChildren<TextBalloon>(true);
            if (_textBalloon == null)
                Debug.LogError("QuestionGiver or one of its childs needs to have a TextBalloon component");
        }

        public void AnimateIn()
        {
            _textBalloon.Hide();
            _animator.SetTrigger("walkin");
        }

        public void AnimateOut()
        {
            _textBalloon.Hide();
            _animator.SetTrigger("walkout");
        }

        public void OnAnimatedInAnimEvent()
        {
            _textBalloon.Show(Exercise.Question, Exercise.Audio, false);
            MessageSystem.BroadCastToOthers(new QuestionGivenMessage(), this);
        }
    }
}
