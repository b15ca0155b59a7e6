/*
 * Drops a released mouse onto the raft. Entering clears dragging and tells all listeners a mouse
 * was chosen for the raft; landing triggers the hit animation and switches to OnRaft.
 */
using PrideTra.Messages;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class FallingOnRaft : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.FallingOnRaft;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.SetIsBeingDragged(false);

            MessageSystem.BroadCastToAll(new MouseSelectedForRaftMessage(), this);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (StateMachine.TryLand())
            {
                StateMachine.Animator.SetTrigger("hitraft");
                GoToState(ElviTraStateName.OnRaft);
            }
        }

        protected override void OnExit()
        {
            // Runs on every exit from this state and sends the mouse itself as sender. base.OnExit
            // is not called here.
            MessageSystem.BroadCastToAll(new MouseLandedOnRaftMessage(), StateMachine);
        }
    }
}
