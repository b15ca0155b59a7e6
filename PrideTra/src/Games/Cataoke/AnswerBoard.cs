/*
 * Runs one answer board for the Cataoke game: it rises with an answer text after a delay, takes
 * clicks, reports whether its answer is correct and lowers again. A click on the board plays a
 * bounce; OnBounceCompletedAnimEvent then calls CheckAnswer, which Cat can also call directly.
 * Everything is reported to other components through MessageSystem broadcasts, with the board as
 * sender. The animator bool "risen" is the board's record of whether it is up. Hide and
 * OnLoweringDoneAnimEvent share a flag so that the end-of-question message follows the lowering
 * animation.
 */
using System.Collections;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrideTra.Games.Cataoke
{
    [RequireComponent(typeof(Animator))]
    public sealed class AnswerBoard : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        Color _correctColor = Color.green;

        Text _text;
        Animator _animator;
        CataokeAnswer _currentAnswer;
        bool _isClickable;
        /// <summary>
        /// Set when the board lowers at the end of a question; OnLoweringDoneAnimEvent clears it so
        /// AnswerBoardEndOfQuestionAnimDone goes out once per lowering.
        /// </summary>
        bool _mustBroadcastLoweringEvent;
        /// <summary>
        /// Captured in Awake from the text's starting color so Show can undo the _correctColor that
        /// CheckAnswer applies.
        /// </summary>
        Color _defaultColor;

        /// <summary>
        /// True when a click on the board, or on its cat, is taken.
        /// </summary>
        public bool IsClickable { get { return StateObserver.UserInputPossible && _isClickable; } }

        void Awake()
        {
            _text = this.SafeGetChildComponent<Text>(true);
            _animator = GetComponent<Animator>();
            _defaultColor = _text.color;
        }

        /// <summary>
        /// Passing no answer keeps the previous _currentAnswer and its text, so the board can rise
        /// again with the same answer.
        /// </summary>
        public void Show(float delay = 0, CataokeAnswer answer = null)
        {
            if (answer != null)
            {
                _currentAnswer = answer;
                _text.text = _currentAnswer.Answer;
            }
            _text.color = _defaultColor;
            StartCoroutine(DoRise(delay));
        }

        IEnumerator DoRise(float delay)
        {
            yield return new WaitForSeconds(delay);
            MessageSystem.BroadCastToOthers(new RaiseAnswerBoard(), this);
            _animator.SetBool("risen", true);
            // Clicks are accepted only after the delay has passed and the rise has begun.
            _isClickable = true;
        }

        void OnAllCorrectAnswersGiven(AllCorrectAnswersGivenMessage message, object sender)
        {
            // If the board is already down, no lowering animation will follow, so the
            // end-of-question message is sent at once instead of from OnLoweringDoneAnimEvent.
            if (_animator.GetBool("risen"))
            {
                _mustBroadcastLoweringEvent = true;
                MessageSystem.BroadCastToOthers(new LowerAnswerBoard(), this);
                _animator.SetBool("risen", false);
            }
            else
            {
                MessageSystem.BroadCastToOthers(new AnswerBoardEndOfQuestionAnimDone(), this);
            }
        }

        public void Hide(float delay = 0, bool isEndOfQuestion = false)
        {
            // Clicks are blocked at once, even while a delayed lowering is still pending.
            _isClickable = false;
            if (_animator.GetBool("risen"))
            {
                _mustBroadcastLoweringEvent = isEndOfQuestion;
                StartCoroutine(DoHide(delay));
            }
            else if(isEndOfQuestion)
            {
                // The board is already down, so nothing would trigger OnLoweringDoneAnimEvent;
                // listeners are told right away that the end-of-question animation is done.
                MessageSystem.BroadCastToOthers(new AnswerBoardEndOfQuestionAnimDone(), this);
            }
        }

        IEnumerator DoHide(float delay)
        {
            yield return new WaitForSeconds(delay);
            MessageSystem.BroadCastToOthers(new LowerAnswerBoard(), this);
            _animator.SetBool("risen", false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsClickable)
            {
                AudioSourcePool.PlayUserInteraction();
                MessageSystem.BroadCastToOthers(new BoardClickedMessage(), this);
                // Cleared before the bounce so that further clicks during the animation are
                // ignored; the answer is checked only when the bounce completes.
                _isClickable = false;
                _animator.SetTrigger("bounce");
            }
        }

        public void OnBounceCompletedAnimEvent()
        {
            CheckAnswer();
        }

        public void CheckAnswer()
        {
            _isClickable = false;
            if (_currentAnswer.IsCorrect)
            {
                MessageSystem.BroadCastToOthers(new CorrectBoardAnswerMessage(), this);
                _text.color = _correctColor;
            }
            else
            {
                MessageSystem.BroadCastToOthers(new WrongBoardAnswerMessage(), this);
                // A wrong answer lowers the board without marking the end of the question, so no
                // AnswerBoardEndOfQuestionAnimDone follows.
                Hide(0, false);
            }
        }

        public void OnLoweringDoneAnimEvent()
        {
            if (_mustBroadcastLoweringEvent)
            {
                // Cleared before broadcasting so that a later lowering, for example after a wrong
                // answer, sends nothing.
                _mustBroadcastLoweringEvent = false;
                MessageSystem.BroadCastToOthers(new AnswerBoardEndOfQuestionAnimDone(), this);
            }
        }
    }
}
