/*
 * Moves the validate button in and out of view with a HorizontalSpringMover and turns clicks into
 * ValidateButtonClickedMessage. An exercise start or riders back in action bring it on screen and
 * make it clickable. A right or wrong answer, or all exercises completed, make it unclickable and
 * send it 11 units left of its default position. Its frame animation runs faster while it moves
 * right and slower while it moves left.
 */
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.BicycleRace
{
    [RequireComponent(typeof(HorizontalSpringMover))]
    public class ValidateButton : MonoBehaviour, IPointerClickHandler
    {
        private static readonly float _offscreenOffset = 11;
        private static readonly float _offscreenStiffness = 0.0025f;
        private static readonly float _maxAnimSpeedDifference = 0.02f;
        private static readonly float _momentumInfluenceLimit = 0.01f;

        [SerializeField] private float _maxSpeed = 5f;

        /// <summary>
        /// Static and overwritten by each instance's Awake; it is used whenever the button returns
        /// on screen.
        /// </summary>
        private static float _defaultStiffness;

        private HorizontalSpringMover _springMover;
        private Vector3 _defaultPosition;
        private FrameHandler _frameHandler;

        private float _baseAnimSpeed;

        private bool _isClickable;

        private void Awake() {
            _springMover = GetComponent<HorizontalSpringMover>();
            _defaultStiffness = _springMover.Stiffness;
            _frameHandler = this.SafeGetChildComponent<FrameHandler>(false);
            _baseAnimSpeed = _frameHandler.FrameLength;

            // The default position is taken before the x snap to -5.5, so it still holds the scene
            // placement.
            _defaultPosition = transform.position;
            transform.position = new Vector3(-5.5f, transform.position.y, transform.position.z);

            MessageSystem.AddListener<ExerciseStartedMessage>(OnShowingCondition);
            MessageSystem.AddListener<AllExercisesCompletedMessage>(OnHidingCondition);
            MessageSystem.AddListener<WrongAnswerGivenMessage>(OnHidingCondition);
            MessageSystem.AddListener<CorrectAnswerGivenMessage>(OnHidingCondition);

            MessageSystem.AddListener<RidersBackInActionMessage>(OnShowingCondition);
        }

        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnShowingCondition);
            MessageSystem.RemoveListener<AllExercisesCompletedMessage>(OnHidingCondition);
            MessageSystem.RemoveListener<WrongAnswerGivenMessage>(OnHidingCondition);
            MessageSystem.RemoveListener<CorrectAnswerGivenMessage>(OnHidingCondition);

            MessageSystem.RemoveListener<RidersBackInActionMessage>(OnShowingCondition);
        }

        private void Start()
        {
            // The button begins unclickable and heading off screen until a showing message
            // arrives.
            GoOffscreen();
        }

        private void FixedUpdate()
        {
            _springMover.UpdateSpring(TerrainMover.Speed * Time.deltaTime, _maxSpeed * Time.deltaTime);
            // Positive momentum shortens the frame length, which speeds up the animation, by up to
            // 0.02. For example, momentum 0.005 gives t 0.5 and a frame length of base minus 0.01;
            // beyond 0.01 the change clamps.
            _frameHandler.FrameLength = Mathf.Lerp(_baseAnimSpeed, _springMover.Momentum > 0 ? _baseAnimSpeed - _maxAnimSpeedDifference : _baseAnimSpeed + _maxAnimSpeedDifference, Mathf.Abs(_springMover.Momentum / _momentumInfluenceLimit));
        }

        private void GoOnScreen()
        {
            _springMover.Stiffness = _defaultStiffness;
            _springMover.TargetPosition = _defaultPosition;
        }

        private void GoOffscreen()
        {
            _springMover.Stiffness = _offscreenStiffness;
            _springMover.TargetPosition = _defaultPosition + Vector3.left * _offscreenOffset;
        }

        /// <summary>
        /// Shared by several message types, so it reads nothing from the message.
        /// </summary>
        private void OnShowingCondition(IMessage message, object sender)
        {
            _isClickable = true;
            GoOnScreen();
        }

        private void OnHidingCondition(IMessage message, object sender)
        {
            _isClickable = false;
            GoOffscreen();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks while the button is hidden or sliding away are ignored.
            if (_isClickable)
            {
                AudioSourcePool.PlayUserInteraction();
                MessageSystem.BroadCastToOthers<ValidateButtonClickedMessage>(new ValidateButtonClickedMessage(), this);
            }
        }
    }
}
