/*
 * Mouse state while it is dragged over water. The drag is applied each frame. Releasing the
 * pointer announces the drop and moves the mouse to FallingInWater, and a message that this mouse
 * arrived above the raft switches it back to AboveRaft.
 */
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class AboveWater : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.AboveWater;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.SetIsBeingDragged(true);

            MessageSystem.AddListener<MouseArrivedAboveRaftMessage>(OnMouseArrivedAboveRaft);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            StateMachine.HandleDrag();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            // Broadcast before the state change, while the mouse is still in this state.
            MessageSystem.BroadCastToOthers(new MouseReleasedAboveWaterMessage(), this);
            GoToState(ElviTraStateName.FallingInWater);
        }

        protected override void OnExit()
        {
            base.OnExit();

            MessageSystem.RemoveListener<MouseArrivedAboveRaftMessage>(OnMouseArrivedAboveRaft);
        }

        private void OnMouseArrivedAboveRaft(MouseArrivedAboveRaftMessage message, object sender)
        {
            // Ignores arrivals of other mice, since each subscribed mouse receives the message.
            if (message.Mouse != StateMachine) return;

            GoToState(ElviTraStateName.AboveRaft);
        }
    }
}
