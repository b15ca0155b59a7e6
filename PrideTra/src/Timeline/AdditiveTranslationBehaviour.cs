using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	/// <summary>
	/// One additive translation clip: at curve value 1 the local position moves by axis.
	/// </summary>
	[Serializable]
	public class AdditiveTranslationBehaviour : PlayableBehaviour
	{
		public AdditiveTransformation transformation;
		public Vector3 axis;
		public bool reversed;

		public TimelineClip CustomClipReference { get; set; }

		public double CustomClipStart => CustomClipReference?.start ?? 0;

		public double CustomClipEnd => CustomClipReference?.end ?? 0;
	}
}
