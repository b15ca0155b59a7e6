/*
 * Animates the question board between the mole, the soup and the chosen container. A
 * ConceptStartedMessage loads the concept into the child BoardHandler and hides it. A selection
 * records the container number, and the release and soup-spit messages show the board and fire a
 * throw or return trigger for that container. Animation events hide the board again and broadcast
 * that it entered the soup or was caught.
 */
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.SoupFest
{
    [RequireComponent(typeof(Animator))]
    public class QuestionBoard : MonoBehaviour
    {
        private Animator _animator;
        private BoardHandler _boardHandler;

        /// <summary>
        /// Stays 0 until a container is selected. A value of 0 picks the "a" triggers and any other
        /// number picks the "b" ones, so containers 1 and 2 play the same clips.
        /// </summary>
        public int SelectedContainer
        {
            get; private set;
        }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _boardHandler = this.SafeGetChildComponent<BoardHandler>();

            MessageSystem.AddListener<QuestionBoardReleasedMessage>(OnQuestionBoardReleased);
            MessageSystem.AddListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.AddListener<SoupSpitsBoardMessage>(OnSoupSpitsBoard);
            MessageSystem.AddListener<ConceptStartedMessage>(OnConceptStarted);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<QuestionBoardReleasedMessage>(OnQuestionBoardReleased);
            MessageSystem.RemoveListener<ContainerSelectedMessage>(OnContainerSelected);
            MessageSystem.RemoveListener<SoupSpitsBoardMessage>(OnSoupSpitsBoard);
            MessageSystem.RemoveListener<ConceptStartedMessage>(OnConceptStarted);
        }

        private void Start()
        {
            _boardHandler.ToggleVisual(false);
        }

        private void OnConceptStarted(ConceptStartedMessage message, object sender)
        {
            _boardHandler.SetConcept(message.Concept);
            _boardHandler.ToggleVisual(false);
        }

        private void OnContainerSelected(ContainerSelectedMessage message, object sender)
        {
            // The message carries no data, so the number is read from the sender, which must be a
            // Container.
            SelectedContainer = (sender as Container).ContainerNumber;
        }

        private void OnQuestionBoardReleased(QuestionBoardReleasedMessage message, object sender)
        {
            _boardHandler.ToggleVisual(true);

            if(SelectedContainer == 0)
            {
                _animator.SetTrigger("throwa");
            }
            else
            {
                _animator.SetTrigger("throwb");
            }
        }

        /// <summary>
        /// The animation calls this method by name when the board reaches the soup, so it must stay
        /// public and keep its name.
        /// </summary>
        public void OnBoardEnteredSoupAnimEvent()
        {
            _boardHandler.ToggleVisual(false);
            MessageSystem.BroadCastToOthers(new BoardEnteredSoupMessage(), this);
        }

        private void OnSoupSpitsBoard(SoupSpitsBoardMessage message, object sender)
        {
            _boardHandler.ToggleVisual(true);

            if (SelectedContainer == 0)
            {
                _animator.SetTrigger("backa");
            }
            else
            {
                _animator.SetTrigger("backb");
            }
        }

        public void OnBoardCaughtByMoleAnimEvent()
        {
            _boardHandler.ToggleVisual(false);
            MessageSystem.BroadCastToOthers(new BoardCaughtByMoleMessage(), this);
        }
    }
}
