/*
 * Drives the mole that carries the concept board. Each ConceptStartedMessage sends it walking out
 * and loads the concept onto its BoardHandler, and the walk-in begins when the walk-out ends.
 * Animation callbacks and messages then take turns. After walking in, or after catching the board
 * back, it speaks the concept and reports that it is ready to throw. A ContainerSelectedMessage
 * triggers the throw, and releasing the board hides it. The board stays hidden from Start until
 * the first walk-out finishes.
 */
using UnityEngine;
using PrideTra;
using PrideTra.Helpers;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

namespace PrideTra.Games.SoupFest
{
    [RequireComponent(typeof(Animator))]
    public class Mole : MonoBehaviour, IPointerClickHandler
    {
        private Animator _animator;
        private BoardHandler _boardHandler;

        private SoupFestConcept _currentConcept;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _boardHandler = this.SafeGetChildComponent<BoardHandler>(true);

            MessageSystem.AddListener<ConceptStartedMessage>(OnConceptStarted);
            MessageSystem.AddListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.AddListener<BoardCaughtByMoleMessage>(OnCaughtBoard);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ConceptStartedMessage>(OnConceptStarted);
            MessageSystem.RemoveListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.RemoveListener<BoardCaughtByMoleMessage>(OnCaughtBoard);
        }

        private void Start()
        {
            // Start runs after Awake, so the board is hidden before any concept is set.
            _boardHandler.ToggleVisual(false);
        }

        private void OnConceptStarted(ConceptStartedMessage message, object sender)
        {
            MessageSystem.BroadCastToOthers(new MoleStartWalkingOutMessage(), this);
            _animator.SetTrigger("walkout");

            _currentConcept = message.Concept;
            // The board is filled now but only shown when the walk-out ends.
            _boardHandler.SetConcept(_currentConcept);
        }

        public void OnWalkInEndedAnimEvent()
        {
            VocalizeConcept();
            // Sent right after playback starts; it does not wait for OnVocalisationEnded.
            MessageSystem.BroadCastToOthers(new MoleReadyToThrowMessage(), this);
        }

        private void VocalizeConcept()
        {
            // A concept without audio causes no animation change and no speaking messages.
            if (_currentConcept.HasAudio)
            {
                _animator.SetBool("vocalize", true);
                MessageSystem.BroadCastToOthers(new MoleStartSpeakingMessage(), this);

                AudioSourceData data = new AudioSourceData();
                data.SetToMB20Voice();
                data.clip = _currentConcept.Audio;

                AudioSourcePool.Play(data, new ActivationParams { callback = new CallbackHandle(this, OnVocalisationEnded) });
            }
        }

        private void OnVocalisationEnded()
        {
            _animator.SetBool("vocalize", false);
            MessageSystem.BroadCastToOthers(new MoleIsDoneSpeakingMessage(), this);
        }

        private void OnContainerSelected(ContainerSelectedMessage message, object sender)
        {
            _animator.SetTrigger("throw");
        }

        public void OnQuestionBoardReleasedAnimEvent()
        {
            // Hidden because the board has left the mole's hands and is now in flight.
            _boardHandler.ToggleVisual(false);
            MessageSystem.BroadCastToOthers(new QuestionBoardReleasedMessage(), this);
        }

        public void OnWalkOutEndedAnimEvent()
        {
            _boardHandler.ToggleVisual(true);
            _animator.SetTrigger("walkin");
            MessageSystem.BroadCastToOthers(new MoleStartWalkingInMessage(), this);
        }

        private void OnCaughtBoard(BoardCaughtByMoleMessage message, object sender)
        {
            VocalizeConcept();
            _boardHandler.ToggleVisual(true);
            _animator.SetTrigger("receiveboard");
            MessageSystem.BroadCastToOthers(new MoleReadyToThrowMessage(), this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (StateObserver.UserInputPossible)
            {
                // The interaction sound always plays; the concept voice plays only if the concept
                // has audio.
                AudioSourcePool.PlayUserInteraction();
                VocalizeConcept();
            }
        }
    }
}
