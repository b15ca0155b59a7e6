/*
 * Shakes the object around its starting local position. Every _newTargetInterval seconds, a
 * coroutine picks a random target within _maxOffset in the local XY plane. FixedUpdate then
 * springs toward that target with a momentum that is divided by the damping each step.
 */
using UnityEngine;

namespace PrideTra.Games.BicycleRace
{
    public sealed class ShakyCam : MonoBehaviour
    {
        [SerializeField] private float _newTargetInterval = 1f;
        [SerializeField] private float _springStiffness = 1;
        [SerializeField] private float _springDamp = 1.2f;
        [SerializeField] private float _maxOffset;

        private Vector3 _defaultPosition;

        private Vector3 _targetPosition;
        private Vector3 _momentum;

        private void Awake()
        {
            _defaultPosition = transform.localPosition;
            _targetPosition = _defaultPosition;
            StartCoroutine(DoChangeTargetLoop());
        }

        private System.Collections.IEnumerator DoChangeTargetLoop()
        {
            while (true)
            {
                yield return new WaitForSeconds(_newTargetInterval);
                SetNewTarget();
            }
        }

        public void SetNewTarget()
        {
            var angle = Random.value * 360 * Mathf.Deg2Rad;
            // The radius is drawn uniformly, so targets cluster near the centre; with _maxOffset
            // 0, the target stays at the start.
            var offset = Random.value * _maxOffset;
            Vector3 vec = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * offset;
            _targetPosition = _defaultPosition + vec;
        }

        private void FixedUpdate()
        {
            _momentum += (_targetPosition - transform.localPosition) * _springStiffness;
            transform.localPosition += _momentum;
            // Dividing by at least 1 keeps damping from amplifying. Example: with stiffness 1,
            // damp 1.2 and a target 0.1 away, momentum 0.1 lands on the target, then 0.083
            // overshoots to 0.183 and the motion decays.
            _momentum /= Mathf.Max(_springDamp, 1);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.parent.position + _defaultPosition, 0.01f);

            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.parent.position + _targetPosition, 0.01f);
        }
    }
}
