/*
 * The mouse waits at its position and announces it is ready to party. Once the chest opens it
 * dances: the animator drops to half speed, the walk animation plays, and each frame the mouse
 * swings around its start point. Leaving the state puts it back at the start position.
 */
using PrideTra.Messages;
using UnityEngine;

namespace PrideTra.Games.RaftingCrew.MouseBehaviour
{
    public sealed class Party : AbstractElviTraState<Mouse>
    {
        public override ElviTraStateName StateName => ElviTraStateName.Party;

        private Vector3 _startPosition;
        private float _timeOffset;
        private bool _dancing;
        
        protected override void OnEnter()
        {
            base.OnEnter();

            _startPosition = StateMachine.transform.position;
            // A random phase for each mouse keeps the dancers out of step.
            _timeOffset = Random.Range(0f, 1000f);

            StateMachine.Animator.SetBool("triplewalk", false);

            MessageSystem.AddListener<ChestOpenedMessage>(OnChestOpened);
            MessageSystem.BroadCastToAll(new MouseReadyToPartyMessage(), this);
        }

        /// <summary>
        /// base.OnUpdate is not called here, and the mouse stays still until the chest opens.
        /// </summary>
        protected override void OnUpdate()
        {
            if (_dancing)
            {
                // Sine and cosine share one frequency, so the path is an ellipse around the start
                // point, up to 0.1 along z and 0.2 along x.
                StateMachine.transform.position = _startPosition + 0.1f * Vector3.back * Mathf.Sin(Time.time + _timeOffset);
                StateMachine.transform.position += 0.2f * Vector3.right * Mathf.Cos(Time.time - _timeOffset);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            // Undoes the dance offset so the next state starts from the original spot.
            StateMachine.transform.position = _startPosition;

            MessageSystem.RemoveListener<ChestOpenedMessage>(OnChestOpened);
        }

        private void OnChestOpened(ChestOpenedMessage message, object sender)
        {
            _dancing = true;
            StateMachine.Animator.speed = 0.5f;
            StateMachine.Animator.SetBool("triplewalk", true);
        }
    }
}
