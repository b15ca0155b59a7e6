/*
 * Entering only calls the mouse's ReturnToShore. base.OnEnter is skipped and this state does no
 * work each frame.
 */
namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class ReturningToShore : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.ReturningToShore;


        protected override void OnEnter()
        {
            StateMachine.ReturnToShore();
        }
    }
}
