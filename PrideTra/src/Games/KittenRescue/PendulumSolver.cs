/*
 * Simulates a body that floats upward on an elastic rope from an anchor Transform. Each
 * FixedUpdate adds lift, pulls back when the predicted position is beyond the rope length, and
 * pushes away from nearby repelling pendulums in a shared static list. It then moves in x and y
 * and sets z from the anchor plus a depth offset by order on that anchor. Last, it damps velocity
 * and springs the z rotation toward the rope angle. An anchor must be set, in the inspector or
 * through SetAnchor, before the first FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    public class PendulumSolver : MonoBehaviour
    {
        #region Static Fields

        /// <summary>
        /// Shared by all instances; each one adds itself at the front in Awake and removes itself
        /// in OnDestroy.
        /// </summary>
        private static readonly List<PendulumSolver> pendulums = new List<PendulumSolver>();

        #endregion

        #region Fields

        [SerializeField] private PendulumSettings _settings = null;
        [SerializeField] private Transform _startAnchor = null;
        private Transform _currentAnchor;

        private Vector3 _velocity;
        private float _torque;

        #endregion

        #region Properties

        public Transform Anchor => _currentAnchor;

        public PendulumSettings Settings => _settings;

        #endregion

        #region Unity API

        private void Awake()
        {
            // Inserting at the front makes later instances come first in iteration, so they get
            // lower depth indices.
            pendulums.Insert(0, this);

            if(_startAnchor != null)
            {
                SetAnchor(_startAnchor);
            }
        }

        private void OnDestroy()
        {
            pendulums.Remove(this);
        }

        public void SetAnchor(Transform newAnchor)
        {
            _currentAnchor = newAnchor;
        }

        private void FixedUpdate()
        {
            _velocity += Vector3.up * _settings.UpwardForce * 0.01f;

            // Measured from the position after this step's velocity, so the rope reacts to where
            // the body is about to be.
            Vector3 correction = transform.position + _velocity - Anchor.position;
            float normalizedDistance = Mathf.Max(0, correction.magnitude - _settings.RopeLength) / _settings.RopeElasticity;

            // Example: RopeLength 2, elasticity 1 and a distance of 2.5 give 0.5, raised to the
            // 4th power to 0.0625, pulling toward the anchor; the pull is capped at 2.
            Vector3 springForce = -correction.normalized * Mathf.Clamp(Mathf.Pow(normalizedDistance, 4), 0f, 2f);
            _velocity += springForce;

            // Rebuilt every step to count pendulums per anchor in list order.
            Dictionary<Transform, int> anchorGroups = new Dictionary<Transform, int>();

            int bubbleIndex = 0;
            foreach (PendulumSolver pendulum in pendulums)
            {
                if(pendulum.Anchor != null)
                {
                    if (anchorGroups.ContainsKey(pendulum.Anchor))
                    {
                        anchorGroups[pendulum.Anchor] += 1;
                    }
                    else
                    {
                        // The first pendulum seen on an anchor gets 0 and each later one adds 1.
                        anchorGroups.Add(pendulum.Anchor, 0);
                    }
                }

                if (pendulum == this)
                {
                    // This pendulum's index is its position among those on the same anchor up to
                    // and including itself.
                    bubbleIndex = pendulum.Anchor == null ? 0 : anchorGroups[pendulum.Anchor];
                    continue;
                }

                if (pendulum.Settings.Repell && _settings.RepellInfluenceDistance > 0)
                {
                    Vector3 difference = transform.position - pendulum.transform.position;
                    // Closeness is 1 when touching and 0 at or beyond the influence distance.
                    // Example: distance 0.25 over 0.5 gives 0.5, then influence 0.0625 before
                    // strength.
                    float closeness = 1f - Mathf.Min((Mathf.Max(difference.magnitude, 0.001f) / _settings.RepellInfluenceDistance), 1f);
                    float influence = Mathf.Pow(closeness, 4);
                    _velocity += (difference.normalized * influence) * _settings.RepellStrength;
                }
            }

            // Example: index 2 with DepthOffset 0.1 sits 0.2 beyond the anchor in z.
            float depth = bubbleIndex * _settings.DepthOffset;

            transform.position = new Vector3(transform.position.x + _velocity.x, transform.position.y + _velocity.y, Anchor.transform.position.z + depth);

            _velocity *= 1f - _settings.MomentumDampening;

            Vector3 anchorDirection = transform.position - _currentAnchor.position;
            anchorDirection.z = 0;

            // DeltaAngle returns the shortest signed difference in -180..180, so crossing 0/360
            // does not spin the body the long way.
            float targetRotation = Vector3.SignedAngle(Vector3.up, anchorDirection, Vector3.forward) * _settings.RotationWeight + 360;
            float currentRotation = transform.rotation.eulerAngles.z + 360;
            float angleDifference = Mathf.DeltaAngle(currentRotation, targetRotation);

            // Torque builds from the angle gap and decays by 0.9 each step, acting as a damped
            // spring on z rotation.
            _torque += angleDifference * 0.8f;
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + _torque);

            _torque *= 0.9f;
        }

        #endregion
    }
}
