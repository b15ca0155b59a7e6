/*
 * Drives one campfire answer character. It shows its answer's image once the narrator finishes
 * speaking, lets the player click it once per round, and reports whether its answer was right. A
 * click broadcasts AnswererStartedAnsweringMessage and raises the answer, and
 * OnAnswerRaisedAnimEvent then sends a good or a bad answer message. After a bad answer, the
 * character waits for the narrator's bad feedback before playing its disappointed animation and
 * sound. A BoardHitsFireMessage resets it for the next round.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra.Games.Campfire
{
    [RequireComponent(typeof(Animator))]
    public sealed class Answerer : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        [Range(0f,1f)]
        private float _dissapointedVolume = 1f;
        [SerializeField]
        private Renderer _answerBoard;
        [SerializeField]
        private AudioClip[] _dissapointedSounds;

        /// <summary>
        /// A wrong answer counts as valid from the moment it is set, and a correct one only after
        /// it has been given.
        /// </summary>
        public bool IsValid {
            get; private set;     
        }

        private CampfireAnswer _currentAnswer;
        private Animator _animator;
        /// <summary>
        /// Set by a click and cleared only by BoardHitsFireMessage, so each character can answer at
        /// most once per round.
        /// </summary>
        private bool _isUnableToAnswer;
        private Playlist<AudioClip> _dissapointedPlaylist;

        private void Awake()
        {
            if(_answerBoard == null)
            {
                Debug.LogErrorFormat("{0} is missing an answer board renderer in the Answerer script.", gameObject.name);
            }

            _dissapointedPlaylist = new Playlist<AudioClip>(_dissapointedSounds, true);
            _animator = GetComponent<Animator>();
            MessageSystem.AddListener<NaratorFinishedSpeakingMessage>(OnNaratorFinishedSpeaking);
            MessageSystem.AddListener<BoardHitsFireMessage>(OnBoardHitsFire);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<NaratorFinishedSpeakingMessage>(OnNaratorFinishedSpeaking);
            MessageSystem.RemoveListener<BoardHitsFireMessage>(OnBoardHitsFire);
            MessageSystem.RemoveListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveBadFeedback);
        }

        public void SetAnswer(CampfireAnswer campfireAnswer)
        {
            _currentAnswer = campfireAnswer;
            IsValid = !_currentAnswer.IsCorrect;
        }

        private void OnNaratorFinishedSpeaking(NaratorFinishedSpeakingMessage message, object sender)
        {
            _animator.SetBool("isanswerer", true);
            if(_answerBoard != null)
            {
                // The answer image goes into the board material's _Albedo texture; with no board
                // assigned, only the animator flag changes.
                _answerBoard.material.SetTexture("_Albedo", _currentAnswer.Image);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (StateObserver.UserInputPossible && !_isUnableToAnswer)
            {
                AudioSourcePool.PlayUserInteraction();
                MessageSystem.BroadCastToAll(new AnswererStartedAnsweringMessage(), this);
                _animator.SetTrigger("raiseanswer");
                _isUnableToAnswer = true;
            }
        }

        private void OnAnswerRaisedAnimEvent()
        {
            if (_currentAnswer.IsCorrect)
            {
                IsValid = true;
                MessageSystem.BroadCastToOthers(new GoodAnswerGivenMessage(), this);
            }
            else
            {
                // The feedback listener is added before the bad answer is broadcast, so it is
                // already in place when the narrator's feedback message comes back.
                MessageSystem.AddListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveBadFeedback, null);
                MessageSystem.BroadCastToOthers(new BadAnswerGivenMessage(), this);
            }
        }
        
        private void OnNaratorGaveBadFeedback(NarratorGaveBadFeedbackMessage message, object sender)
        {
            // Removes itself first, so the reaction plays once per bad answer.
            MessageSystem.RemoveListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveBadFeedback);
            _animator.SetTrigger("disappoint");
            SoundDissapointed();
        }

        private void SoundDissapointed()
        {
            var source = new AudioSourceData();
            source.SetToMB20Effect();
            source.clip = _dissapointedPlaylist.Next();
            source.volume = _dissapointedVolume;
            AudioSourcePool.Play(source);
        }

        private void OnBoardHitsFire(BoardHitsFireMessage message, object sender)
        {
            _animator.SetBool("isanswerer", false);
            _isUnableToAnswer = false;
            // Drops a listener that may still be pending, so a later bad feedback does not make
            // this character react.
            MessageSystem.RemoveListener<NarratorGaveBadFeedbackMessage>(OnNaratorGaveBadFeedback);
        }

        private void OnShowAnswerDoneAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new AnswerShownMessage(), this);
        }
    }
}
