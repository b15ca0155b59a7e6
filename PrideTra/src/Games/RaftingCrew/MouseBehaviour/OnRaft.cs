/*
 * Mouse state while it rides the raft. It follows its raft slot at speed 10, shows decorations and
 * waits for the exercise to complete, which moves it to WaitingForIsland. A press that hits the
 * mouse object speaks its answer. Any other press, while the story is being read, lifts the mouse
 * off the raft and starts a drag in AboveRaft.
 */
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class OnRaft : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.OnRaft;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.TripleSpeed = 10f;
            StateMachine.ShowDecorations();

            MessageSystem.AddListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The slot is recomputed before each step, so the mouse tracks a moving raft.
            StateMachine.UpdateRaftTarget();
            StateMachine.TrippleToTargetPosition();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (eventData.pointerCurrentRaycast.gameObject == StateMachine.gameObject)
            {
                StateMachine.SayAnswer();
            }
            else if (RaftingCrewController.GameState == RaftingCrewState.ReadingStory)
            {
                // The dragged mouse is recorded before the state change, so AboveRaft starts with
                // it set.
                Mouse.DraggedMouse = StateMachine.gameObject;
                StateMachine.PickUpFromRaft();
                GoToState(ElviTraStateName.AboveRaft);
            }
        }

        /// <summary>
        /// base.OnExit is not called here, unlike most states.
        /// </summary>
        protected override void OnExit()
        {
            MessageSystem.RemoveListener<ExerciseCompletedMessage>(OnExerciseCompleted);
        }

        private void OnExerciseCompleted(ExerciseCompletedMessage message, object sender)
        {
            GoToState(ElviTraStateName.WaitingForIsland);
        }
    }
}
