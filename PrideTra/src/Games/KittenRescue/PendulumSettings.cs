/*
 * Asset of tuning values that PendulumSolver reads on every physics step through read-only
 * properties; several pendulums can share one asset.
 */
using UnityEngine;

namespace PrideTra.Games.KittenRescue
{
    [CreateAssetMenu(menuName = "PendulumSettings")]
    public class PendulumSettings : ScriptableObject
    {
        #region Fields

        /// <summary>
        /// Added upward to velocity each step after scaling by 0.01.
        /// </summary>
        [SerializeField] private float _upwardForce = 1f;
        /// <summary>
        /// The rope pulls back only when the predicted distance from the anchor exceeds this
        /// length.
        /// </summary>
        [SerializeField] private float _ropeLength = 2f;
        /// <summary>
        /// Divides the excess stretch, so larger values give a softer pull.
        /// </summary>
        [SerializeField] private float _ropeElasticity = 1f;
        /// <summary>
        /// Fraction of velocity removed each step; 0.1 keeps 90 percent.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _momentumDampening = 0.1f;
        /// <summary>
        /// Extra z per pendulum ahead of this one on the same anchor.
        /// </summary>
        [SerializeField] private float _depthOffset = 0.1f;
        [SerializeField] private float _repellInfluenceDistance = 0.5f;
        /// <summary>
        /// Checked on the other pendulum: a pendulum pushes others away only if its own flag is
        /// set, while influence distance and strength come from the one being pushed.
        /// </summary>
        [SerializeField] private bool _repell = false;
        [SerializeField] private float _repellStrength = 0.5f;
        /// <summary>
        /// Scales the rope angle the body leans toward; 0.25 leans a quarter of that angle.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float _rotationWeight = 0.25f;

        #endregion

        #region Properties

        public float UpwardForce { get { return _upwardForce; } }
        public float RopeLength { get { return _ropeLength; } }
        public float RopeElasticity { get { return _ropeElasticity; } }
        public float MomentumDampening { get { return _momentumDampening; } }
        public float DepthOffset { get { return _depthOffset; } }
        public float RepellInfluenceDistance { get { return _repellInfluenceDistance; } }
        public bool Repell { get { return _repell; } }
        public float RepellStrength { get { return _repellStrength; } }
        public float RotationWeight { get { return _rotationWeight; } }
        #endregion
    }
}
