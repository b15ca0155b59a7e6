/*
 * Runs one of two soup containers. Each one binds to the first or second concept collection of
 * every exercise, shows that collection's tag and checks whether the concept now in play belongs
 * to it. A click announces the selection and arms a one-shot listener, so the next
 * BoardEnteredSoupMessage is answered by this container with a splash and a correct or wrong
 * result. ExerciseStartedMessage must arrive before ConceptStartedMessage, because the concept
 * check reads the bound collection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using PrideTra;
using PrideTra.Helpers;
using PrideTra.Messages;
using PrideTra.Audio;

namespace PrideTra.Games.SoupFest
{
    public class Container : MonoBehaviour, IPointerClickHandler
    {
        [Range(0, 1)]
        [SerializeField] private int _containerNumber = 0;
        [SerializeField] private Animator _soupSplash = null;

        public int ContainerNumber { get { return _containerNumber; } }

        private Text _tagLabel;
        private Image _noTagImage;
        private Animator _animator;

        private bool _isCorrectContainer;
        private SoupFestConceptCollection _conceptCollection;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _tagLabel = this.SafeGetChildComponent<Text>(false);
            _noTagImage = this.SafeGetChildComponent<Image>(false);

            // Stays hidden until an exercise shows whether its collection lacks a tag of its own.
            _noTagImage.enabled = false;

            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.AddListener<ConceptStartedMessage>(OnConceptStarted);
        }

        private void OnDestroy()
        {
            // Removed here as well, because a click may have left this listener registered.
            MessageSystem.RemoveListener<BoardEnteredSoupMessage>(OnBoardEnteredSoup);
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
            MessageSystem.RemoveListener<ConceptStartedMessage>(OnConceptStarted);
        }

        private void OnConceptStarted(ConceptStartedMessage message, object sender)
        {
            _isCorrectContainer = _conceptCollection.Concepts.Contains(message.Concept);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            _conceptCollection = (_containerNumber == 0) ? message.Exercise.FirstCollection : message.Exercise.SecondCollection;
            _tagLabel.text = _conceptCollection.Tag;
            _noTagImage.enabled = !_conceptCollection.HasOwnTag;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (StateObserver.UserInputPossible)
            {
                AudioSourcePool.PlayUserInteraction();
                // Subscribed only on click, so a container that was not clicked ignores the board
                // entering the soup.
                MessageSystem.AddListener<BoardEnteredSoupMessage>(OnBoardEnteredSoup);
                MessageSystem.BroadCastToOthers(new ContainerSelectedMessage(), this);
            }
        }

        private void OnBoardEnteredSoup(BoardEnteredSoupMessage message, object sender)
        {
            // Unsubscribes first, so a later board entry needs a new click before this container
            // reacts again.
            MessageSystem.RemoveListener<BoardEnteredSoupMessage>(OnBoardEnteredSoup);

            _soupSplash.SetTrigger("splash");
            if (_isCorrectContainer)
            {
                // The Bear listens for these messages and plays its own good or bad feedback.
                MessageSystem.BroadCastToOthers(new CorrectContainerEnteredMessage(), this);
                _animator.SetTrigger("goodfeedback");
            }
            else
            {
                MessageSystem.BroadCastToOthers(new WrongContainerEnteredMessage(), this);
                _animator.SetTrigger("badfeedback");
            }
        }

        public void OnSpitBoardAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new SoupSpitsBoardMessage(), this);
        }

        public void OnGoodFeedbackEndedAnimEvent()
        {
            MessageSystem.BroadCastToOthers(new CorrectSoupFeedbackDone(), this);
        }
    }
}
