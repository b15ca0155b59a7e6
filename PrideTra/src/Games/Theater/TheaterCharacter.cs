/*
 * Drives one character figure on the theater stage: which pose it shows, whether it stands
 * visible, which way it faces, and the flip and remove controllers around it. SetData takes a
 * CharacterData, after which ShufflePoses picks up to six poses to offer and SetPose shows one,
 * creating the pose object on first use. StandUp and FallDown tween a shared anchor between a
 * raised and a lowered position and switch dragging on or off. Messages switch the drag component
 * off during a photograph sequence and back on for a new act, and a pointer press either selects
 * the character and broadcasts a click or closes its controllers.
 */
using System.Linq;
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.Theater
{
    [RequireComponent(typeof(Draggable))]
    public sealed class TheaterCharacter : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// ShufflePoses never puts more than this many poses into AvailablePoses.
        /// </summary>
        private static readonly int maxNbPoses = 6;
        [SerializeField] private FlipReactor _poseAnchor;
        [SerializeField] private Transform _generalAnchor;
        [SerializeField] private FlipReactor _removeButton;
        [SerializeField] private FlipReactor _flipButton;
        [SerializeField] private Transform _elementSlider;
        private readonly Vector3 _downPosition = Vector3.down * 2.5f;
        private readonly Vector3 _upPosition = Vector3.zero;
        
        /// <summary>
        /// Absolute rotation the anchor tweens toward; Flip adds to it so quick repeated flips sum
        /// up, and SetPose resets it.
        /// </summary>
        private Vector3 _targetRotation = Vector3.zero;

        private Draggable _drag;
        private bool _isInteractable = false;
        private bool _hasBeenClicked = false;
        private Tween _controllerScaleTween;

        public CharacterData Data { get; private set; } = null;
        public bool IsDragging { get { return _drag.IsDragging; } }
        private PoseData SelectedPose { get { return Data != null ? Data.SelectedPose : null; } set { Data.SelectedPose = value; } }
        private bool HasPoses { get { return Data != null && Data.AvailablePoses != null; } }
        private bool IsClickable => HasPoses && IsActive;
        public bool IsActive => this._generalAnchor.gameObject.activeSelf;
        
        private void Awake()
        {
            // The figure starts lowered and the controller strip is collapsed to zero width.
            _drag = GetComponent<Draggable>();
            _generalAnchor.transform.localPosition = _downPosition;
            _elementSlider.localScale = new Vector3(0, 1, 1);

            // The drag-end listener is added and removed with the Draggable as its extra argument,
            // so both calls pass the same object.
            MessageSystem.AddListener<DragEndedMessage>(OnDragEnded, _drag);
            MessageSystem.AddListener<StartPhotographSequenceMessage>(OnPhotoSequenceStart);
            MessageSystem.AddListener<NewActStartedMessage>(OnNewActStarted);
            MessageSystem.AddListener<CharacterSelectedMessage>(OnCharacterSelected);
        }

        private void Start()
        {
            // Hidden after Awake's setup, so IsActive reads false until StandUp runs.
            this._generalAnchor.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            _drag.IsEnabled = false;

            MessageSystem.RemoveListener<DragEndedMessage>(OnDragEnded, _drag);
            MessageSystem.RemoveListener<StartPhotographSequenceMessage>(OnPhotoSequenceStart);
            MessageSystem.RemoveListener<NewActStartedMessage>(OnNewActStarted);
            MessageSystem.RemoveListener<CharacterSelectedMessage>(OnCharacterSelected);
        }

        private void OnCharacterSelected(CharacterSelectedMessage message, object sender)
        {
            // A character without data matches no selection and closes its controllers.
            if (message.Character.Name != Data?.Name)
            {
                this.SetControllersActive(false);
            }
        }

        private void OnPhotoSequenceStart(StartPhotographSequenceMessage message, object sender)
        {
            _isInteractable = false;
            // This toggles the component's enabled flag, which is separate from the IsEnabled
            // property that StandUp and FallDown set.
            _drag.enabled = _isInteractable;
        }

        private void OnNewActStarted(NewActStartedMessage message, object sender)
        {
            _isInteractable = true;
            _drag.enabled = _isInteractable;
        }

        public void SetData(CharacterData data)
        {
            // Data must be non-null with at least one pose in AllPoses, otherwise index 0 below is
            // out of range.
            Data = data;
            ShufflePoses();
            SetPose(Data.AvailablePoses[0]); // Set first
        }

        public void Select(bool value)
        {
            this.SetControllersActive(value);
        }
        
        private void SetControllersActive(bool setActive)
        {
            float targetValue = setActive ? 1 : 0;
            Ease ease = setActive ? DG.Tweening.Ease.OutBack : DG.Tweening.Ease.InBack;

            // Back easing overshoots, so killing a tween midway can leave the scale outside 0 to
            // 1; the clamp brings it back, and no new tween starts when the strip already sits at
            // the target.
            _controllerScaleTween?.Kill();
            _elementSlider.localScale = new Vector3(Mathf.Clamp01(_elementSlider.localScale.x), _elementSlider.localScale.y, _elementSlider.localScale.z);
            if (!Mathf.Approximately(_elementSlider.localScale.x, targetValue))
            {
                _controllerScaleTween = _elementSlider.DOScaleX(targetValue, 0.5f)
                    .SetEase(ease);
            }
            this._flipButton.gameObject.SetActive(setActive);
            this._removeButton.gameObject.SetActive(setActive);
        }

        public void ShufflePoses()
        {
            // Example: with ten poses and one selected, the list becomes the selected pose
            // followed by five random others; with three poses and none selected, it holds all
            // three in random order.
            bool hasSelectedPose = SelectedPose != null;
            Data.AvailablePoses.Clear();

            if (hasSelectedPose)
            {
                Data.AvailablePoses.Add(SelectedPose);
            }

            int itemToAddCount = hasSelectedPose ? maxNbPoses - 1 : maxNbPoses;
            foreach (PoseData data in Data.AllPoses.Where(p => p != SelectedPose).OrderBy(p => Random.value).Take(itemToAddCount))
            {
                Data.AvailablePoses.Add(data);
            }
        }

        public void SetPose(PoseData pose)
        {
            // Poses compare by reference, so passing the current pose leaves the figure, rotation
            // and reactors untouched.
            if (Data.SelectedPose == pose)
            {
                return; // Nothing to do
            }

            bool hasBeenInstanciated = false;
            // Each pose object is a child named after its pose; every child is hidden except the
            // matching one, and a missing one is instantiated and renamed so later calls find it.
            foreach (Transform child in _poseAnchor.transform)
            {
                bool setActive = child.name == pose.Name;
                child.gameObject.SetActive(setActive);
                if (setActive)
                {
                    hasBeenInstanciated = true;
                }
            }

            if (!hasBeenInstanciated)
            {
                var prefab = Instantiate(pose.Prefab, _poseAnchor.transform);
                prefab.name = pose.Name;
            }
            this.SelectedPose = pose;
            
            // Choosing a pose clears any flips, setting the anchor straight to zero and resetting
            // each FlipReactor.
            this._targetRotation = Vector3.zero;
            _generalAnchor.localRotation = Quaternion.Euler(_targetRotation);

            _poseAnchor.ResetPosition();
            _removeButton.ResetPosition();
            _flipButton.ResetPosition();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // The press counts as a click only if the character has poses, is shown, and the
            // raycast hit this object itself rather than a child; any other press passes false to
            // Select and closes its controllers.
            _hasBeenClicked = false;
            if (IsClickable)
            {
                if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
                {
                    _hasBeenClicked = true;
                    AudioSourcePool.PlayUserInteraction();
                    MessageSystem.BroadCastToOthers(new CharacterClickedMessage(), this);
                }
            }

            this.Select(_hasBeenClicked);
        }

        private void OnDragEnded(DragEndedMessage message, object sender)
        {
            this.transform.localPosition = Vector3.zero;
        }

        public void ActChanged()
        {
            // Reshuffles only when data and its pose list exist, keeping the selected pose first.
            if (HasPoses)
            {
                ShufflePoses();
            }
        }
        
        
        public void StandUp()
        {
            _drag.IsEnabled = true;
            _generalAnchor.gameObject.SetActive(true);
            
            // Stops a running fall, so its completion cannot hide the character again.
            _generalAnchor.DOKill();
            _generalAnchor.DOLocalMove(_upPosition, 0.5f).SetEase(DG.Tweening.Ease.OutBack);
        }
        
        public void FallDown()
        {
            // Dragging stops at once, but the anchor is hidden only when the fall tween completes.
            _drag.IsEnabled = false;
            
            _generalAnchor.DOKill();
            _generalAnchor.DOLocalMove(_downPosition, 0.375f).SetEase(DG.Tweening.Ease.InBack)
                .OnComplete(()=>
                {
                    _generalAnchor.gameObject.SetActive(false);
                });
        }

        public void Flip()
        {
            // Example: from zero, two flips give targets of 180 and then 360 degrees on Y, even if
            // the second starts mid-turn.
            _targetRotation += Vector3.up * 180f;
            _generalAnchor.DOLocalRotate(_targetRotation, 0.25f).SetEase(Ease.InOutSine);

            this._poseAnchor.React();
            this._flipButton.React();
            this._removeButton.React();
        }
    }
}
