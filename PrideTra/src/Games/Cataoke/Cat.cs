/*
 * Drives one cat in the Cataoke game and the AnswerBoard tied to it. SetAnswer raises the board
 * with an answer, and if the camera is moving it waits for CameraMoveCompletedMessage first. The
 * cat reacts to the correct and wrong messages that come only from its own board by setting the
 * animator bools "singing" or "dissapointed". Those bools, together with "distracted", decide
 * whether the cat can be clicked. Animator callbacks start and stop a coroutine that makes the
 * mouth sing at random intervals, and they broadcast when the positive or negative feedback is
 * over.
 */
using System.Collections;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

using PrideTra.Audio;
using PrideTra.Helpers;

namespace PrideTra.Games.Cataoke
{
    [RequireComponent(typeof(Animator))]
    public sealed class Cat : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        AnswerBoard _associatedAnswerBoard;
        [SerializeField]
        float _boardAnimationDelay;
        [SerializeField]
        float _minSingInterval = 1.8f;
        [SerializeField]
        float _maxSingInterval = 4f;

        Animator _animator;
        CataokeAnswer _answer;
        CatMouth _mouth;
        Coroutine _singRoutine;

        /// <summary>
        /// Any of the three feedback states blocks clicks. For example, after SetDistracted sets
        /// "distracted", the cat ignores clicks until ClearState runs.
        /// </summary>
        bool IsClickable { get { return !_animator.GetBool("singing") && !_animator.GetBool("dissapointed") && !_animator.GetBool("distracted"); } }

        void Awake()
        {
            _animator = GetComponent<Animator>();
            _mouth = this.SafeGetChildComponent<CatMouth>(false);
            MessageSystem.AddListener<WrongCatFeedbackEndedMessage>(OnWrongCatFeedbackEnded);
            // The sender filter limits these two handlers to messages from this cat's own board,
            // so a wrong answer on another board does not disappoint this cat.
            MessageSystem.AddListener<CorrectBoardAnswerMessage>(OnCorrectBoardClicked, _associatedAnswerBoard);
            MessageSystem.AddListener<WrongBoardAnswerMessage>(OnWrongBoardClicked, _associatedAnswerBoard);
            MessageSystem.AddListener<ReadyForEndSequenceMessage>(OnReadyForEndSequence);
            MessageSystem.AddListener<AllCorrectAnswersGivenMessage>(OnAllCorrectAnswersGiven);
        }

        void OnDestroy()
        {
            MessageSystem.RemoveListener<WrongCatFeedbackEndedMessage>(OnWrongCatFeedbackEnded);
            MessageSystem.RemoveListener<CorrectBoardAnswerMessage>(OnCorrectBoardClicked, _associatedAnswerBoard);
            MessageSystem.RemoveListener<WrongBoardAnswerMessage>(OnWrongBoardClicked, _associatedAnswerBoard);
            MessageSystem.RemoveListener<ReadyForEndSequenceMessage>(OnReadyForEndSequence);
            MessageSystem.RemoveListener<AllCorrectAnswersGivenMessage>(OnAllCorrectAnswersGiven);
            // Also removed here because a SetAnswer made while the camera was moving may still
            // have this handler waiting.
            MessageSystem.RemoveListener<CameraMoveCompletedMessage>(ShowAnswerOnCameraStop);
        }

        public void SetAnswer(CataokeAnswer answer)
        {
            _answer = answer;
            if (StateObserver.CameraIsMoving)
            {
                // The board rises only after the camera stops; ShowAnswerOnCameraStop then uses
                // the _answer stored above.
                MessageSystem.AddListener<CameraMoveCompletedMessage>(ShowAnswerOnCameraStop);
            }
            else
            {
                _associatedAnswerBoard.Show(_boardAnimationDelay, answer);
            }
            // ClearState sets only animator bools, so it does not affect a board rise that is
            // still delayed or deferred.
            ClearState();
        }

        void ShowAnswerOnCameraStop(CameraMoveCompletedMessage message, object sender)
        {
            // The handler unsubscribes itself first, so each deferred SetAnswer shows the board
            // once.
            MessageSystem.RemoveListener<CameraMoveCompletedMessage>(ShowAnswerOnCameraStop);
            _associatedAnswerBoard.Show(_boardAnimationDelay, _answer);
        }

        public void SetIdle()
        {
            ClearState();
            _associatedAnswerBoard.Hide(0, false);
        }

        void ClearState()
        {
            _animator.SetBool("singing", false);
            _animator.SetBool("dissapointed", false);
            _animator.SetBool("distracted", false);
        }

        public void SetDistracted()
        {
            // SetIdle hides the board and clears all three bools; only then is "distracted" set,
            // so this state wins.
            SetIdle();
            _animator.SetBool("distracted", true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Both the cat and its board must be free. A click here checks the answer directly and
            // skips the board's bounce.
            if (IsClickable && _associatedAnswerBoard.IsClickable)
            {
                AudioSourcePool.PlayUserInteraction();
                _associatedAnswerBoard.CheckAnswer();
            }
        }

        void OnCorrectBoardClicked(CorrectBoardAnswerMessage message, object sender)
        {
            _animator.SetBool("singing", true);
        }

        void OnWrongBoardClicked(WrongBoardAnswerMessage message, object sender)
        {
            _animator.SetBool("dissapointed", true);
        }

        public void OnPositiveMawCompletedAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new CorrectCatFeedbackEndedMessage(), this);
        }

        public void OnNegativeMawCompletedAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new WrongCatFeedbackEndedMessage(), this);
        }

        void OnWrongCatFeedbackEnded(WrongCatFeedbackEndedMessage message, object sender)
        {
            // Only a cat that is singing responds to this message: it drops back to idle and
            // raises its board again with the answer it already has.
            if (_animator.GetBool("singing"))
            {
                ClearState();
                _associatedAnswerBoard.Show(_boardAnimationDelay);
            }
        }

        void OnAllCorrectAnswersGiven(AllCorrectAnswersGivenMessage message, object sender)
        {
            // Passing true makes the board report AnswerBoardEndOfQuestionAnimDone once it has
            // finished lowering.
            _associatedAnswerBoard.Hide(_boardAnimationDelay, true);
        }

        public void PositiveScreenFeedback()
        {
            _animator.SetTrigger("positivescreenfeedback");
        }

        void OnSingingStateEnteredAnimatorEvent()
        {
            // Any earlier sing loop is stopped first, so re-entering the state never runs two
            // loops.
            if (_singRoutine != null)
                StopCoroutine(_singRoutine);
            _singRoutine = StartCoroutine(DoSing());
        }

        void OnMusicNoteAnimatorEvent()
        {
            _mouth.EmitNote();
        }

        void OnSingingStateExitAnimatorEvent()
        {
            if (_singRoutine != null)
            {
                StopCoroutine(_singRoutine);
                _singRoutine = null;
            }
        }

        IEnumerator DoSing()
        {
            while (true)
            {
                // Picks a wait between the two bounds. With the defaults 1.8 and 4 and
                // Random.value 0.5, that is 1.8 + 0.5 × 2.2 = 2.9 seconds before each Maw.
                yield return new WaitForSeconds(_minSingInterval + Random.value * (_maxSingInterval - _minSingInterval));
                _mouth.Maw();
            }
        }

        void OnReadyForEndSequence(ReadyForEndSequenceMessage message, object sender)
        {
            // The other bools are cleared first, so every listening cat ends up only in "singing",
            // whatever state it was in.
            ClearState();
            _animator.SetBool("singing", true);
        }
    }
}
