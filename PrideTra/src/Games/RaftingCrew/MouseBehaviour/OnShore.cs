/*
 * Idle mouse on the shore. A press that hits the mouse object speaks its answer; any other press
 * picks it up and starts a drag in AboveRaft. When any mouse is chosen for the raft, this mouse
 * switches to LeavingShore.
 */
using PrideTra.Messages;
using UnityEngine.EventSystems;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class OnShore : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.OnShore;

        protected override void OnEnter()
        {
            base.OnEnter();
            MessageSystem.AddListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            if (eventData.pointerCurrentRaycast.gameObject == StateMachine.gameObject)
            {
                StateMachine.SayAnswer();
            }
            else
            {
                Mouse.DraggedMouse = StateMachine.gameObject;
                StateMachine.PickUpFromShore();
                // Goes straight to AboveRaft, not AboveWater.
                GoToState(ElviTraStateName.AboveRaft);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            MessageSystem.RemoveListener<MouseSelectedForRaftMessage>(OnMouseSelectedForRaft);
        }

        private void OnMouseSelectedForRaft(MouseSelectedForRaftMessage message, object sender)
        {
            // There is no sender check, so every mouse in this state leaves when any mouse is
            // chosen.
            GoToState(ElviTraStateName.LeavingShore);
        }
    }
}
