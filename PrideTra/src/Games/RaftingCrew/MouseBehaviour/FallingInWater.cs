/*
 * After release over water, the mouse falls each frame until TryLand reports a landing. It then
 * splashes and switches to ReturningToShore.
 */
namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class FallingInWater : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.FallingInWater;

        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.SetIsBeingDragged(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (StateMachine.TryLand())
            {
                StateMachine.Splash();
                GoToState(ElviTraStateName.ReturningToShore);
            }
        }
    }
}
