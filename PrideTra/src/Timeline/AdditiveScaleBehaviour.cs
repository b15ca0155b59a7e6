using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
    /// <summary>
    /// One additive scale clip: at curve value 1 the scale is multiplied by scaleAmount, raised
    /// per axis to the power of axis.
    /// </summary>
    [Serializable]
    public class AdditiveScaleBehaviour : PlayableBehaviour
    {
        public AdditiveTransformation transformation;
        public float scaleAmount;
        public Vector3 axis;
        public bool reversed;

        public TimelineClip CustomClipReference { get; set; }

        public double CustomClipStart => CustomClipReference?.start ?? 0;

        public double CustomClipEnd => CustomClipReference?.end ?? 0;
    }
}
