using UnityEngine;

namespace PrideTra.Timeline
{
    /// <summary>
    /// ScriptableObject object which allows user to control how a timeline animates from a normalized value
    /// </summary>
    [CreateAssetMenu(menuName = "AdditiveTransformation")]
    public class AdditiveTransformation : ScriptableObject
    {
        /// <summary>
        /// The default linear curve makes Evaluate(t) return t until the curve is edited.
        /// </summary>
        public AnimationCurve actionCurve = AnimationCurve.Linear(0, 0, 1, 1);

        public float Evaluate(float normalizedTime)
        {
            // A null curve gives 0, which the scale mixer turns into a multiplier of 1 (Lerp(1, x,
            // 0)).
            return actionCurve != null ? actionCurve.Evaluate(normalizedTime) : 0;
        }
    }
}
