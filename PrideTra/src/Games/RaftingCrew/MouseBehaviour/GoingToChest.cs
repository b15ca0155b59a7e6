/*
 * Each frame walks the mouse toward its target position at speed 6, then starts Party on arrival.
 */
namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class GoingToChest : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.GoingToChest;
        
        protected override void OnEnter()
        {
            base.OnEnter();

            // Speed is set on entry, so it holds until another state changes it.
            StateMachine.TripleSpeed = 6f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (StateMachine.TrippleToTargetPosition())
            {
                GoToState(ElviTraStateName.Party);
            }
        }
    }
}
