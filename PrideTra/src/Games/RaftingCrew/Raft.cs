/*
 * Keeps the mice on the raft in a list whose index is each mouse's column, and keeps the column
 * handler's count in step with it. At the start of an exercise, a mouse is spawned in column 0
 * with the first answer. Mice dropped into the trigger are inserted at the column under them, and
 * mice dragged out during picking are removed. Each change renumbers every mouse. A dangling mouse
 * that changes column swaps places with the mouse in that slot. The sail lowers while terrain
 * speed is below 1, and a completed exercise moves the raft to its end position.
 */
using System.Collections.Generic;
using DG.Tweening;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew
{
    [RequireComponent(typeof(Animator))]
    public sealed class Raft : MonoBehaviour
    {
        private const int _maxMouseCount = 5; // Extend this if we need more mice

        /// <summary>
        /// Offset from the raft origin to the centre where mice stand; pick-ups use this z minus
        /// 0.16.
        /// </summary>
        private static readonly Vector3 _centerRaftOffset = new Vector3(0, 0.9f, -0.6f);
        private static readonly Vector3 _exercisePosition = new Vector3(0, 0f, -2.2f);
        private static readonly Vector3 _endAnimationPosition = new Vector3(0, 0f, 1.1f);
        
        /// <summary>
        /// List order is the column order; UpdateMouseColumns writes each index back to its mouse.
        /// </summary>
        private readonly List<Mouse> _mice = new List<Mouse>();

        [SerializeField] private Mouse _mousePrefab;
        
        private RaftingCrewColumnHandler _columnHandler;
        private Animator _animator;

        public bool HasRoomForMice => _mice.Count < _maxMouseCount;

        public Vector3 CenterRaftPosition => transform.position + _centerRaftOffset;

        private void Awake()
        {
            _columnHandler = this.SafeGetChildComponent<RaftingCrewColumnHandler>(true);
            // Starts at one column for the mouse spawned when the exercise starts.
            _columnHandler.ColumnCount = 1;
            
            _animator = GetComponent<Animator>();
            // Moves the raft to its exercise spot in Awake, whatever its position in the scene.
            transform.position = _exercisePosition;
            
            MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.AddListener<DanglingMouseChangedColumnMessage>(OnDanglingMouseChangedColumn, null);
            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
        }
        
        private void OnDestroy()
        {
            MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted, null);
            MessageSystem.RemoveListener<DanglingMouseChangedColumnMessage>(OnDanglingMouseChangedColumn, null);
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted, null);
        }

        private void OnExerciseStarted(ExerciseStartedMessage message, object sender)
        {
            Vector3 startPosition = _columnHandler.ProjectColumnPosition(CenterRaftPosition, 0);
            Mouse mouse = Instantiate(_mousePrefab);
            mouse.SetAnswer(message.Exercise.Answers[0]);
            // Column 0's raft position also becomes this mouse's offshore point, so a mouse that
            // leaves the shore later walks back here.
            mouse.Initialize(ElviTraStateName.OnRaft, startPosition);
            _mice.Add(mouse);
        }

        private void Update()
        {
            _animator.SetBool("lowersail", TerrainMover.Speed < 1);
        }

        private void OnDanglingMouseChangedColumn(DanglingMouseChangedColumnMessage message, object sender)      
        {
            //swap the mice
            var cachedPreviousColumnMouse = _mice[message.PreviousColumn];
            // The two indices trade mice and every column is renumbered; both indices must lie
            // within the list.
            var cachedNewColumnMouse = _mice[message.NewColumn];

            _mice[message.NewColumn] = cachedPreviousColumnMouse;
            _mice[message.PreviousColumn] = cachedNewColumnMouse;

            UpdateMouseColumns();
        }

        private void UpdateMouseColumns()
        {
            int count = _mice.Count;
            for (int i = 0; i < count; i++)
            {
                _mice[i].SetRaftColumn(i);
            }
        }

        public void Enter(Mouse mouse)
        {
            // Skips null, a mouse already aboard and a full raft, so a second call from EnterRaft
            // after the trigger has no effect.
            if (mouse != null && !_mice.Contains(mouse) && HasRoomForMice)
            {
                // The count goes up before the lookup, so the point maps onto the enlarged row.
                // With two mice, the count becomes 3, and a point in column 1 inserts the mouse
                // between them, pushing the old column 1 to 2.
                _columnHandler.ColumnCount++;
                int enterIndex = _columnHandler.GetColumnFromWorldPoint(mouse.transform.position);
                _mice.Insert(enterIndex, mouse);
                
                UpdateMouseColumns();
                MessageSystem.BroadCastToAll<MouseArrivedAboveRaftMessage>(new MouseArrivedAboveRaftMessage(mouse), this);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders without a Mouse give null, which Enter ignores.
            var mouse = other.GetComponent<Mouse>();
            Enter(mouse);
        }
        
        private void OnTriggerExit(Collider other)
        {
            var mouse = other.GetComponent<Mouse>();
            // Leaving the trigger removes a mouse only while mice are being picked; in other
            // states it stays in its column.
            if (mouse != null && RaftingCrewController.GameState == RaftingCrewState.PickingMouse && _mice.Contains(mouse))
            {
                _columnHandler.ColumnCount--;
                _mice.Remove(mouse);
                UpdateMouseColumns();

                MessageSystem.BroadCastToAll<MouseLeftRaftMessage>(new MouseLeftRaftMessage(mouse), this);
            }
        }

        private void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            // Moves over 4 seconds to a fixed world position, away from the exercise spot set in
            // Awake.
            transform.DOMove(_endAnimationPosition, 4f);
        }
    }
}
