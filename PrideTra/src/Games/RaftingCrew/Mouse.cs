/*
 * Drives one draggable mouse through a state machine whose states handle its movement on shore, in
 * the air, in the water and on the raft. The states use the public helpers for dragging, falling,
 * walking to targets and changing columns. Pointer events reach the current state only while the
 * mouse is interactable and no other mouse is held; the static DraggedMouse allows one held mouse
 * at a time. A mouse dropped in the water sinks, swims back to its shore point on a coroutine, and
 * then re-enables every mouse through a broadcast. The raft, column handler and pendulum hinge are
 * found in the scene in Awake and shared by all mice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew
{
    [RequireComponent(typeof(Animator))]
    public sealed class Mouse : AbstractStateMachine<Mouse>, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Shared by every mouse; OnPointerDown ignores input while it is set, and only the mouse
        /// it points to clears it in OnPointerUp.
        /// </summary>
        public static GameObject DraggedMouse;
        
        [SerializeField] private GameObject splashEffect;
        [SerializeField] private Rigidbody _pendulumJoint;
        [SerializeField] private List<string> _decorationNames;

        private RaftingCrewAnswer _currentAnswer;
        
        private RaftingCrewColumnHandler _columnHandler;
        private Vector3 _shorePosition;
        private Vector3 _offshorePosition;
        private Vector3 _momentum;
        
        private FrameHandler _frameHandler;
        private ParticleSystem _particleSystem;
        private Tweener _pushBackTween;
        private HingeJoint _pendulum;
        private Coroutine _recoverRoutine;
        private List<GameObject> _decorations;
        private AnswerBoard _answerBoard;
        private Raft _raft;

        /// <summary>
        /// Lowest y a falling mouse can reach; TryLand clamps to this value.
        /// </summary>
        private static readonly float _groundLevel = 0.7f;
        /// <summary>
        /// Added to _momentum.y once per second of play, and _momentum.y is then applied as a
        /// per-frame drop.
        /// </summary>
        private static readonly float _fallAcceleration = 0.25f;
        /// <summary>
        /// Z used for the shore point that is built in Initialize.
        /// </summary>
        private static readonly float _shoreZPosition = -5.6f;

        public static bool IsDragging => DraggedMouse != null;

        public int RaftColumn { get; private set; }
        public Vector3 TargetPosition { get; set; }
        public Animator Animator { get; private set; }
        public float TripleSpeed { get; set; }

        /// <summary>
        /// Builds a new list on each read, with one entry for each state type the state machine may
        /// enter.
        /// </summary>
        protected override List<Type> SupportedStates
        {
            get
            {
                List<Type> states = new List<Type>();
                states.Add(typeof(MouseBehaviour.OnShore));
                states.Add(typeof(MouseBehaviour.AboveRaft));
                states.Add(typeof(MouseBehaviour.AboveWater));
                states.Add(typeof(MouseBehaviour.FallingInWater));
                states.Add(typeof(MouseBehaviour.FallingOnRaft));
                states.Add(typeof(MouseBehaviour.GoingToChest));
                states.Add(typeof(MouseBehaviour.GoingToIsland));
                states.Add(typeof(MouseBehaviour.GoingToShore));
                states.Add(typeof(MouseBehaviour.LeavingShore));
                states.Add(typeof(MouseBehaviour.OnRaft));
                states.Add(typeof(MouseBehaviour.Party));
                states.Add(typeof(MouseBehaviour.ReturningToShore));
                states.Add(typeof(MouseBehaviour.WaitingForIsland));
                return states;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _answerBoard = this.SafeGetChildComponent<AnswerBoard>(true);
            _columnHandler = FindObjectOfType<RaftingCrewColumnHandler>();
            // Takes the first HingeJoint in the scene as the shared pendulum; picking up a mouse
            // attaches this mouse's joint body to it.
            _pendulum = FindObjectOfType<HingeJoint>();
            _frameHandler = this.SafeGetChildComponent<FrameHandler>(true);
            _particleSystem = this.SafeGetChildComponent<ParticleSystem>(true);
            _raft = FindObjectOfType<Raft>();
            
            Animator = GetComponent<Animator>();

            FindAllDecorations();
        
            // Every mouse receives these broadcasts, so while one mouse swims back, no mouse can
            // be picked up until a mouse reaches shore.
            MessageSystem.AddListener<MouseReleasedAboveWaterMessage>(OnMouseReleasedAboveWater, null);
            MessageSystem.AddListener<SwimmingMouseReachedShoreMessage>(OnSwimmingMouseReachedShore, null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessageSystem.RemoveListener<MouseReleasedAboveWaterMessage>(OnMouseReleasedAboveWater, null);
            MessageSystem.RemoveListener<SwimmingMouseReachedShoreMessage>(OnSwimmingMouseReachedShore, null);
        }

        private void OnSwimmingMouseReachedShore(SwimmingMouseReachedShoreMessage message, object sender)
        {
            _interactable = true;
        }

        private void OnMouseReleasedAboveWater(MouseReleasedAboveWaterMessage message, object sender)
        {
            _interactable = false;
        }

        /// <summary>
        /// The shore point keeps the spawn x and y but moves z to -5.6. For example, a spawn at (1,
        /// 0.7, -1.4) gives a shore point of (1, 0.7, -5.6) and an offshore point of (1, 0.7,
        /// -1.4).
        /// </summary>
        public void Initialize(ElviTraStateName startState, Vector3 position)
        {
            EnterState(startState);
            transform.position = position;
            _shorePosition = new Vector3(transform.position.x, transform.position.y, _shoreZPosition);
            _offshorePosition = transform.position;
        }

        public void SetRaftColumn(int column)
        {
            RaftColumn = column;
        }

        public void SetAnswer(RaftingCrewAnswer raftingCrewAnswer)
        {
            _currentAnswer = raftingCrewAnswer;
            _answerBoard.Show(_currentAnswer);
        }

        public void ResetMomentum()
        {
            _momentum = Vector3.zero;
        }
        
        public void HideAnswerBoard()
        {
            _answerBoard.Hide();
        }

        public void SetIsBeingDragged(bool value)
        {
            // Clears any pendulum tilt that HandleDrag copied onto the visual frame.
            _frameHandler.transform.rotation = Quaternion.identity;
            Animator.SetBool("holding", value);
        }

        /// <summary>
        /// Returns true only when the column under the mouse differs from the stored one, so
        /// callers react once per crossing.
        /// </summary>
        public bool TryUpdateColumn()
        {
            int newMouseColumn = _columnHandler.GetColumnFromWorldPoint(transform.position);
            if (newMouseColumn != RaftColumn)
            {
                SetRaftColumn(newMouseColumn);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each frame, adds 0.25 × deltaTime to the momentum and drops by the momentum. At 60 fps
        /// the first drop is about 0.004 and the drops grow each frame, until y passes 0.7, is
        /// clamped and true is returned.
        /// </summary>
        public bool TryLand()
        {
            _momentum.y += _fallAcceleration * Time.deltaTime;
            transform.position += Vector3.down * _momentum.y;
            if (transform.position.y < _groundLevel)
            {
                transform.position = new Vector3(transform.position.x, _groundLevel, transform.position.z);
                return true;
            }

            return false;
        }
        
        public void UpdateRaftTarget()
        {
            TargetPosition = _columnHandler.ProjectColumnPosition(_raft.CenterRaftPosition, RaftColumn);
        }

        public bool TrippleToTargetPosition()
        {
            return TrippleToPosition(TargetPosition);
        }

        /// <summary>
        /// Walks at TripleSpeed units per second and never overshoots. With TripleSpeed 3 and a
        /// frame of 0.02 s, the step is 0.06; at a distance of 0.05 it snaps to the target, stops
        /// the walk animation and returns true.
        /// </summary>
        public bool TrippleToPosition(Vector3 _target)
        {
            var distanceVector = _target - transform.position;
            var distance = distanceVector.magnitude;
            var step = TripleSpeed * Time.deltaTime;
            bool hasArrived = false;
            if (step < distance)
            {
                transform.position += distanceVector.normalized * step;
                Animator.SetBool("triplewalk", true);
            }
            else
            {
                transform.position = _target;
                Animator.SetBool("triplewalk", false);
                hasArrived = true;
            }
            
            return hasArrived;
        }

        public void HandleDrag()
        {
            // The drag plane passes through the mouse and faces the camera, so the mouse follows
            // the cursor at its current depth.
            var plane = new Plane(Camera.main.transform.forward, transform.position);
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // When the ray misses the plane, the position is left unchanged for this frame.
            if (plane.Raycast(ray, out var distance))
            {
                var dragPoint = ray.GetPoint(distance);
                // X is limited to [-3, 2.3] while the story is read and to [-10, 2.3] otherwise. Y
                // never goes below 0.95, which keeps a held mouse above the 0.7 ground level, and
                // z is kept.
                float minX = RaftingCrewController.GameState == RaftingCrewState.ReadingStory ? -3 : -10;
                transform.position = new Vector3(
                    Mathf.Clamp(dragPoint.x, minX, 2.3f), 
                    Mathf.Max(dragPoint.y, 0.95f), 
                    transform.position.z);
            }
            
            Animator.SetFloat("height", transform.position.y);
            // Only the dangling in-air animations copy the pendulum's swing onto the frame; all
            // other states keep the frame upright.
            if (Animator.GetCurrentAnimatorStateInfo(0).IsName("InAir_Dangle") || Animator.GetCurrentAnimatorStateInfo(0).IsName("InAir_Mid"))
            {
                _frameHandler.transform.rotation = _pendulum.transform.rotation;
            }
            else
            {
                _frameHandler.transform.rotation = Quaternion.identity;
            }
        }

        public void Splash()
        {
            // Places the splash 0.6 units below the mouse, about where the water surface is.
            Instantiate(splashEffect).transform.position = transform.position + Vector3.down * 0.6f;
            MessageSystem.BroadCastToAll<MouseLandedInWaterMessage>(new MouseLandedInWaterMessage(), this);
        }

        public bool GoToShore()
        {
            return TrippleToPosition(_shorePosition);
        }

        public bool LeaveShore()
        {
            return TrippleToPosition(_offshorePosition);
        }
        
        public void ReturnToShore()
        {
            // Stops a swim that is still running, so two coroutines never move the same mouse.
            if (_recoverRoutine != null)
            {
                StopCoroutine(_recoverRoutine);
            }
            
            _recoverRoutine = StartCoroutine(DoReturnToShore());
        }
        
        private IEnumerator DoReturnToShore()
        {
            Animator.SetTrigger("submerge");
            _particleSystem.Play();

            // Sinks with the same growing momentum as TryLand until y falls below 0.7 - 1.5 =
            // -0.8.
            while(transform.position.y > _groundLevel - 1.5f)
            {
                _momentum.y += _fallAcceleration * Time.deltaTime;
                transform.Translate(Vector3.down * _momentum.y);
                yield return null;
            }

            float time = 0;
            float duration = 1.2f;
            Vector3 startpos = transform.position;
            while (time < duration)
            {
                var progress = time/duration;
                transform.position = Vector3.Lerp(startpos, _shorePosition, progress);
                // The lerp resets the position each frame, so this adds a fresh offset of sin(π +
                // 2π·progress). It dips to -1 at progress 0.25 and rises to +1 at progress 0.75,
                // giving one bob under and over the water.
                transform.Translate(Vector3.up * Mathf.Sin(Mathf.PI + progress * (Mathf.PI*2)));
                time += Time.deltaTime;
                yield return null;
            }
            
            // The loop ends while progress is still below 1, so the mouse stops within one frame's
            // step of the shore point.
            Animator.SetTrigger("recovered");
            EnterState(ElviTraStateName.OnShore);
            // The broadcast goes to all mice and sets each one interactable again; the bubbles
            // keep playing for another 2 seconds.
            MessageSystem.BroadCastToAll<SwimmingMouseReachedShoreMessage>(new SwimmingMouseReachedShoreMessage(), this);

            yield return new WaitForSeconds(2);
            _particleSystem.Stop();
        }

        public void PickUpFromShore()
        {
            // The z move is kept as a tween so OnPointerUp can kill it if the mouse is released
            // within the 0.06 s it runs.
            _pushBackTween = transform.DOMoveZ(_raft.CenterRaftPosition.z - .16f, 0.06f);
            // Hangs this mouse from the shared hinge, which supplies the swing that HandleDrag
            // copies.
            _pendulum.connectedBody = _pendulumJoint;
            
            MessageSystem.BroadCastToOthers<MousePickedUpMessage>(new MousePickedUpMessage(), this); 
        }
        
        public void PickUpFromRaft()
        {
            // On the raft the z change is applied at once instead of tweened, so no tween is left
            // for OnPointerUp to kill.
            transform.position = new Vector3(transform.position.x, transform.position.y, _raft.CenterRaftPosition.z - .16f);
            _pendulum.connectedBody = _pendulumJoint;

            MessageSystem.BroadCastToOthers<MousePickedUpMessage>(new MousePickedUpMessage(), this); 
        }

        /// <summary>
        /// Cleared when any mouse is released above water and set again when any swimming mouse
        /// reaches shore.
        /// </summary>
        private bool _interactable = true;
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_interactable && DraggedMouse == null)
            {
                AudioSourcePool.PlayUserInteraction();
                _currentState.OnPointerDown(eventData);
            }
        }

        public void SayAnswer()
        {
            // Does nothing when the answer has no clip; otherwise plays it as a voice line on the
            // solo track.
            if (_currentAnswer.Audio != null)
            {
                var data = new AudioSourceData();
                data.SetToMB20Voice();
                data.clip = _currentAnswer.Audio;
                AudioSourcePool.Play(data, new ActivationParams() { isOnSoloTrack = true });
            }
        }
        
        public void OnPointerUp(PointerEventData eventData)
        {
            // Only the held mouse handles release; it clears the drag and zeroes the fall
            // momentum, so the next fall starts from rest.
            if (DraggedMouse == gameObject)
            {
                DraggedMouse = null;
                _momentum.y = 0;
                _frameHandler.transform.rotation = Quaternion.identity;

                if (_pushBackTween != null)
                {
                    _pushBackTween.Kill();
                    _pushBackTween = null;
                }

                // The state reacts to the drop before the other listeners hear of it.
                _currentState.OnPointerUp(eventData);
                MessageSystem.BroadCastToOthers<MouseDroppedMessage>(new MouseDroppedMessage(), this);
            }
        }
        
        /// <summary>
        /// Hides every child whose name contains a decoration name, then keeps each name's matches
        /// for ShowDecorations with a 50% chance. The last name is always kept if nothing was kept
        /// before it, so with names A, B, C and failed rolls for A and B, C's children are kept.
        /// This guarantee holds only when C matches a child.
        /// </summary>
        private void FindAllDecorations()
        {
            _decorations = new List<GameObject>();
            Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
            bool firstFound = false;

            for (int i = 0; i < _decorationNames.Count; i++)
            {
                bool isLastDecor = !firstFound && i == _decorationNames.Count - 1;
                bool setVisible = UnityEngine.Random.value > 0.5f || isLastDecor;
                foreach (Transform child in children)
                {
                    // The match is on substrings, so a child that contains two names is added once
                    // for each.
                    if (child.name.Contains(_decorationNames[i]))
                    {
                        child.gameObject.SetActive(false);
                        if (setVisible)
                        {
                            firstFound = true;
                            _decorations.Add(child.gameObject);
                        }
                    }
                }
            }
        }
        
        public void ShowDecorations()
        {
            foreach (GameObject decoration in _decorations)
            {
                decoration.SetActive(true);
            }
        }

        public void GoToEndPosition(Vector3 position)
        {
            // The target must be set before entering GoingToChest, because that state walks to
            // TargetPosition.
            TargetPosition = position;
            EnterState(ElviTraStateName.GoingToChest);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        public void EnterRaft()
        {
            _raft.Enter(this);
        }
    }
}
