/*
 * Waits one second after entering, then walks the mouse to its target at speed 6. On arrival it
 * switches to None and announces that this mouse reached the island.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class GoingToIsland : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.GoingToIsland;

        private readonly float _delay = 1f;
        private float _timePassed;
        
        protected override void OnEnter()
        {
            base.OnEnter();

            StateMachine.TripleSpeed = 6f;
            // Reset on each entry, so every visit waits the full second before moving.
            _timePassed = 0f;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            _timePassed += Time.deltaTime;

            if (_timePassed >= _delay)
            {
                if (StateMachine.TrippleToTargetPosition())
                {
                    // The state is left before the broadcast, so listeners see the mouse out of
                    // this state.
                    GoToState(ElviTraStateName.None);

                    MessageSystem.BroadCastToOthers(
                        new MouseArrivedOnIslandMessage(StateMachine), this);
                }
            }
        }
    }
}
