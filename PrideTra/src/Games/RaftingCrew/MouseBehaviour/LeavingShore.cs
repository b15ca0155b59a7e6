/*
 * Each frame moves the mouse away from the shore at speed 10. Once LeaveShore reports done, the
 * mouse goes to the None state and its Destroy is called.
 */
using UnityEngine;
using PrideTra.Audio;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class LeavingShore : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.LeavingShore;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.TripleSpeed = 10f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (StateMachine.LeaveShore())
            {
                GoToState(ElviTraStateName.None);
                StateMachine.Destroy();
            }
        }
    }
}
