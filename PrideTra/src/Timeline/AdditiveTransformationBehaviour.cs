using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	/// <summary>
	/// One additive rotation clip: at curve value 1 the rotation turns angle degrees about axis.
	/// </summary>
	[Serializable]
	public class AdditiveTransformationBehaviour : PlayableBehaviour
	{
		public AdditiveTransformation transformation;
		public Vector3 axis;
		public float angle;
		public bool reversed;

		public TimelineClip CustomClipReference { get; set; }

		public double CustomClipStart => CustomClipReference?.start ?? 0;

		public double CustomClipEnd => CustomClipReference?.end ?? 0;
	}
}
