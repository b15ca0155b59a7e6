/*
 * Moves its transform along x toward TargetPosition with a damped spring, one step per
 * UpdateSpring call. The caller decides how often to step it.
 */
using UnityEngine;

namespace PrideTra.Games
{
    public sealed class HorizontalSpringMover : MonoBehaviour
    {
        [SerializeField] private float _springStiffness = 1;
        [SerializeField] private float _springDamp = 1.2f;

        public Vector3 TargetPosition { get; set; }

        public float Momentum { get; set; }

        public float Stiffness
        {
            get => _springStiffness;
            set => _springStiffness = value;
        }

        public float Damp
        {
            get => _springDamp;
            set => _springDamp = value;
        }

        public void UpdateSpring(float backwardsClamp = float.MaxValue, float forwardsClamp = float.MaxValue)
        {
            Vector3 wantedMotion = (TargetPosition - transform.position) * _springStiffness;
            Momentum += wantedMotion.x;
            Momentum = Mathf.Clamp(Momentum, -backwardsClamp, forwardsClamp);
            transform.position += Vector3.right * Momentum;
            // A damping value below 1 is treated as 1, so momentum never grows here: with damp 1.2
            // and momentum 6, the next step starts from 5.
            Momentum /= Mathf.Max(_springDamp, 1);
        }
    }
}
