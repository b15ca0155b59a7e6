/*
 * Drives one race rider. A HorizontalSpringMover pulls it toward the x of its assigned peloton
 * column. While it is dragged, FixedUpdate recomputes the column, retargets the spring and
 * broadcasts RiderColumnChangedMessage when the column changes. Animation speed follows spring
 * momentum or drag direction, and at most every 0.2 seconds the column sets an emotion unless
 * AutomaticEmotions is off. Crash, sprint and offscreen states swap the spring's stiffness or
 * target, and BackInAction restores the stiffness captured in Start.
 */
using System.Collections;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PrideTra.Games.BicycleRace
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Draggable))]
    [RequireComponent(typeof(HorizontalSpringMover))]
    public sealed class Rider : MonoBehaviour
    {
        private static readonly float _emotionIntervalCheck = 0.2f;

        private static readonly float _offscreenPos = 8;
        private static readonly float _crashStiffness = 0.03f;
        private static readonly float _sprintStiffness = 0.00125f;

        /// <summary>
        /// Momentum magnitude at which animation speed reaches its limit. For example, momentum
        /// 0.005 gives Lerp t 0.5 and speed 1.5 forward or 0.75 backward; larger values clamp to 2
        /// or 0.5.
        /// </summary>
        private static readonly float _momentumInfluenceLimit = 0.01f;
        private static readonly float _maxAnimSpeed = 2;
        private static readonly float _minAnimSpeed = 0.5f;

        [SerializeField] private AnswerBoard _answerBoard;
        [SerializeField] private float _maxSpeed = 10;

        public RiderNames RiderName;

        private Animator _animator;
        private Draggable _draggable;
        private BicycleAudioHandler _audioHandler;
        private PeletonColumnHandler _columnHandler;
        private BicycleRaceAnswer _answer;

        private HorizontalSpringMover _springMover;
        private float _defaultStiffness;

        private float _lastEmotionCheckTime;
        private ParticleSystem _sweatParticles;
        private float _dragPreviousX = 0;

        public int Column { get; private set; }
        /// <summary>
        /// Only readable while an answer is set, since StartSprinting clears _answer.
        /// </summary>
        public int CorrectOrder { get { return _answer.Index; } }
        public bool AutomaticEmotions { get; set; }
        public bool IsOffscreen { get { return Column == -1; } }
        public bool IsDragable { get { return _draggable.IsEnabled; } set { _draggable.IsEnabled = value; } }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _draggable = GetComponent<Draggable>();
            _springMover = GetComponent<HorizontalSpringMover>();
            _audioHandler = GetComponent<BicycleAudioHandler>();
            _sweatParticles = this.SafeGetChildComponent<ParticleSystem>(true);
            _columnHandler = FindObjectOfType<PeletonColumnHandler>();
            AutomaticEmotions = true;
        }

        private void Start()
        {
            // Holds the rider where it was placed until a column is set; the stiffness captured
            // here is what BackInAction restores.
            _springMover.TargetPosition = transform.position;
            _defaultStiffness = _springMover.Stiffness;
        }

        private void UpdateEmotions()
        {
            int column = _columnHandler.GetColumnFromWorldPoint(transform.position);
            // Reduces to ColumnCount - column. With 5 columns: column 4 gives 1 (Winning), 3 gives
            // 2 (Neutral), 2 gives 3 (Winning), and 1 and 0 give 4 and 5 (Losing). With 3 columns:
            // column 2 is Winning, 1 Neutral and 0 Losing.
            int relativeColumn = 4 - column - (4 - _columnHandler.ColumnCount);

            RiderEmotion emotion = RiderEmotion.Losing;
            switch (relativeColumn)
            {
                case 1: emotion = RiderEmotion.Winning; break;
                case 2: emotion = RiderEmotion.Neutral; break;
                case 3: emotion = _columnHandler.ColumnCount == 3 ? RiderEmotion.Losing : RiderEmotion.Winning; break;
            }

            SetEmotion(emotion);
        }

        public void SetAnswer(BicycleRaceAnswer answer)
        {
            _answer = answer;
            _answerBoard.SetAnswer(answer);
        }

        public void SetColumn(int column)
        {
            // Checked before Column changes, so the honk marks a return from offscreen.
            if (IsOffscreen) Honk();
            Column = column;
            // Keeps the current y and z; only x comes from the column ray.
            _springMover.TargetPosition = _columnHandler.ProjectColumnPosition(transform.position, column);
        }

        public void GoOffscreen()
        {
            Column = -1;
            Vector3 p = transform.position;
            p.x = -_offscreenPos;
            _springMover.TargetPosition = p;
        }

        private void FixedUpdate()
        {
            if (!_draggable.IsDragging)
            {
                // While crashing, the first argument is float.MaxValue instead of the terrain
                // speed step; inside FixedUpdate, Time.deltaTime returns the fixed step.
                _springMover.UpdateSpring(_isCrashing ? float.MaxValue : TerrainMover.Speed * Time.deltaTime, _maxSpeed * Time.deltaTime);
                _animator.speed = Mathf.Lerp(1, _springMover.Momentum > 0 ? _maxAnimSpeed : _minAnimSpeed, Mathf.Abs(_springMover.Momentum / _momentumInfluenceLimit));
            }
            else
            {
                float x = transform.position.x;
                // Moving right plays fast; anything else, including standing still, plays slow.
                _animator.speed = (x - _dragPreviousX) > 0 ? _maxAnimSpeed : _minAnimSpeed;
                _dragPreviousX = x;

                _springMover.Momentum = 0;
                int column = _columnHandler.GetColumnFromWorldPoint(transform.position);
                // Crossing a column boundary retargets the spring and reports both the previous
                // and the new column.
                if (column != Column) {
                    int previousColumn = Column;
                    SetColumn(column);
                    MessageSystem.BroadCastToAll<RiderColumnChangedMessage>(new RiderColumnChangedMessage(previousColumn, Column), this);
                }
            }
        }

        public void Update()
        {
            // Cheer and StartSprinting turn AutomaticEmotions off so that this check doesn't
            // overwrite their emotion.
            if (Time.time - _lastEmotionCheckTime > _emotionIntervalCheck && AutomaticEmotions)
            {
                _lastEmotionCheckTime = Time.time;
                UpdateEmotions();
            }
        }

        private void LateUpdate()
        {
            _answerBoard.UpdatePosition(this);
        }

        public void SetEmotion(RiderEmotion emotion)
        {
            _sweatParticles.gameObject.SetActive(emotion == RiderEmotion.Losing);

            int newState = (int)emotion;
            if (_animator.GetInteger("emotionalstate") != newState) {
                _animator.SetInteger("emotionalstate", newState);
            }
        }

        private bool _isCrashing;

        public void CrashTo(int column)
        {
            IsDragable = false;
            // The rider stays crashing, undraggable and on the slow crash stiffness until
            // BackInAction.
            _isCrashing = true;
            _springMover.TargetPosition = _columnHandler.ProjectColumnPosition(transform.position, column);
            _springMover.Stiffness = _crashStiffness;
        }

        public void BackInAction()
        {
            _springMover.Stiffness = _defaultStiffness;
            _isCrashing = false;
            IsDragable = true;
        }

        public void Cheer()
        {
            if (!IsOffscreen) StartCoroutine(DoCheer());
        }

        private IEnumerator DoCheer()
        {
            // Automatic emotions pause for one second, so the next UpdateEmotions doesn't replace
            // Cheering.
            AutomaticEmotions = false;
            SetEmotion(RiderEmotion.Cheering);
            Honk();
            yield return new WaitForSeconds(1);
            AutomaticEmotions = true;
        }

        public void StartSprinting()
        {
            // BackInAction restores stiffness and dragging but not AutomaticEmotions or the answer
            // cleared here.
            SetAnswer(null);
            IsDragable = false;
            AutomaticEmotions = false;
            _springMover.Stiffness = _sprintStiffness;
        }

        public void Honk()
        {
            _audioHandler.Honk();
        }

        public void ExclaimWin()
        {
            _audioHandler.ExclaimWin();
        }
    }
}
