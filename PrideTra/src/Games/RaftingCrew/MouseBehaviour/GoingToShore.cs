/*
 * Each frame moves the mouse toward the shore at speed 6 through GoToShore, and switches to
 * OnShore once that call reports arrival.
 */
namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class GoingToShore : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.GoingToShore;

        protected override void OnEnter()
        {
            base.OnEnter();
            StateMachine.TripleSpeed = 6f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (StateMachine.GoToShore())
            {
                GoToState(ElviTraStateName.OnShore);
            }
        }
    }
}
