/*
 * Mouse state while the player drags it over the raft. Entering marks the mouse as dragged, calls
 * EnterRaft, stops the walk animation and listens for this mouse leaving the raft, which switches
 * it to AboveWater. Each frame the drag is applied, and a column change is broadcast with the old
 * and new column. Releasing the pointer drops the mouse into FallingOnRaft.
 */
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class AboveRaft : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.AboveRaft;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.SetIsBeingDragged(true);

            StateMachine.EnterRaft();
            StateMachine.Animator.SetBool("triplewalk", false);
            MessageSystem.AddListener<MouseLeftRaftMessage>(OnMouseLeftRaft);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            StateMachine.HandleDrag();

            // Read before TryUpdateColumn, so the message carries both columns, for example 1 then
            // 2.
            int oldIndex = StateMachine.RaftColumn;
            if (StateMachine.TryUpdateColumn())
            {
                MessageSystem.BroadCastToOthers(
                    new DanglingMouseChangedColumnMessage(oldIndex, StateMachine.RaftColumn), this);
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            GoToState(ElviTraStateName.FallingOnRaft);
        }

        protected override void OnExit()
        {
            base.OnExit();

            // Unsubscribes so the mouse ignores raft-leaving messages once in other states.
            MessageSystem.RemoveListener<MouseLeftRaftMessage>(OnMouseLeftRaft);
        }

        private void OnMouseLeftRaft(MouseLeftRaftMessage message, object sender)
        {
            // Every subscribed mouse gets the message, so this ignores other mice leaving.
            if (message.Mouse != StateMachine) return;
            GoToState(ElviTraStateName.AboveWater);
        }
    }
}
