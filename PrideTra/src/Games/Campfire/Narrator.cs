/*
 * Presents each campfire question and plays the narrator's reactions. SetQuestion shows the text
 * and starts the show animation, whose end event voices the question.
 * NaratorStartedSpeakingMessage goes out when voicing starts, and the pool callback later sends
 * NaratorFinishedSpeakingMessage. Good and bad answers start feedback animations that end by
 * broadcasting the matching feedback message. AllCharactersValidMessage starts the board-in-fire
 * animation, which ends with BoardHitsFireMessage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrideTra.Audio;
using PrideTra.Messages;
using PrideTra.Helpers;

namespace PrideTra.Games.Campfire
{
    [RequireComponent(typeof(Animator))]
    public sealed class Narrator : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Animator _animator;

        private CampfireQuestion _currentQuestion;

        private void Awake()
        {
            MessageSystem.AddListener<AllCharactersValidMessage>(OnAllCharactersValid);
            MessageSystem.AddListener<GoodAnswerGivenMessage>(OnGoodAnswerGiven);
            MessageSystem.AddListener<BadAnswerGivenMessage>(OnBadAnswerGiven);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<AllCharactersValidMessage>(OnAllCharactersValid);
            MessageSystem.RemoveListener<GoodAnswerGivenMessage>(OnGoodAnswerGiven);
            MessageSystem.RemoveListener<BadAnswerGivenMessage>(OnBadAnswerGiven);
        }

        public void SetQuestion(CampfireQuestion question)
        {
            _currentQuestion = question;
            // The text is set before the animator check, so it updates even when no animator is
            // assigned.
            _text.text = _currentQuestion.Value;

            if (_animator == null)
            {
                Debug.LogError("animator == null");
                return;
            }
            // The animator's object is switched on so the show animation can run.
            _animator.gameObject.SetActive(true);
            _animator.SetTrigger("showquestion");
        }

        public void OnShowQuestionDoneAnimEvent()
        {
            VocalizeQuestion();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click replays the question only when StateObserver.UserInputPossible is true,
            // which excludes the time the question is already being spoken.
            if (StateObserver.UserInputPossible)
            {
                AudioSourcePool.PlayUserInteraction();
                VocalizeQuestion();
            }
        }

        private void VocalizeQuestion()
        {
            _animator.SetBool("raisedquestion", true);
            MessageSystem.BroadCastToOthers(new NaratorStartedSpeakingMessage(), this);
            var source = new AudioSourceData();
            source.SetToMB20Voice();
            source.clip = _currentQuestion.Audio;
            
            // OnVocalisationEnded is handed to the pool as the callback; it clears the raised flag
            // and broadcasts the finished message.
            AudioSourcePool.Play(source, new ActivationParams()
            {
                callback = new CallbackHandle(this, OnVocalisationEnded)
            });
        }

        private void OnVocalisationEnded()
        {
            _animator.SetBool("raisedquestion", false);
            MessageSystem.BroadCastToOthers(new NaratorFinishedSpeakingMessage(), this);
        }

        private void OnGoodAnswerGiven(GoodAnswerGivenMessage message, object sender)
        {
            _animator.SetTrigger("positivefeedback");
        }

        private void OnBadAnswerGiven(BadAnswerGivenMessage message, object sender)
        {
            _animator.SetTrigger("negativefeedback");
        }

        private void OnPositiveFeedbackDoneAnimEvent()
        {
            MessageSystem.BroadCastToAll(new NarratorGaveGoodFeedbackMessage(), this);
        }

        /// <summary>
        /// Answerer listens for this message after a bad answer, and StateObserver clears its
        /// answering flag on either feedback message.
        /// </summary>
        private void OnNegativeFeedbackDoneAnimEvent()
        {
            MessageSystem.BroadCastToAll(new NarratorGaveBadFeedbackMessage(), this);
        }

        private void OnAllCharactersValid(AllCharactersValidMessage message, object sender)
        {
            _animator.SetTrigger("boardinfire");
        }

        public void OnBoardHitsFireAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new BoardHitsFireMessage(), this);
        }
    } 
}
