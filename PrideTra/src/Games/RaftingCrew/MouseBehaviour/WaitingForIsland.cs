/*
 * Mouse state after the exercise is done. The answer board is hidden, walking stops, and each
 * frame the mouse is pinned to its raft slot. When the boat hits the island, the landing position
 * becomes the target and the mouse switches to GoingToIsland.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class WaitingForIsland : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.WaitingForIsland;

        protected override void OnEnter()
        {
            base.OnEnter();
            
            StateMachine.HideAnswerBoard();
            StateMachine.Animator.SetBool("triplewalk", false);

            MessageSystem.AddListener<BoatHitsIslandMessage>(OnBoatHitsIsland);
        }
        
        protected override void OnUpdate()
        {
            base.OnUpdate();

            StateMachine.UpdateRaftTarget();
            // Setting the position directly, with no stepping, keeps the mouse fixed to the raft
            // while the raft moves.
            StateMachine.transform.position = StateMachine.TargetPosition;
        }

        protected override void OnExit()
        {
            base.OnExit();
            MessageSystem.RemoveListener<BoatHitsIslandMessage>(OnBoatHitsIsland);
        }
        
        private void OnBoatHitsIsland(BoatHitsIslandMessage message, object sender)
        {
            // The target is set before the state change, so GoingToIsland walks to the landing
            // spot.
            StateMachine.TargetPosition = message.LandPosition;
            GoToState(ElviTraStateName.GoingToIsland);
        }
    }
}
