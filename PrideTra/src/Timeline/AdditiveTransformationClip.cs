/*
 * Timeline clip asset whose playable is built from the template AdditiveTransformationBehaviour
 * and given this asset's CustomClipReference, which is assigned from outside. ClipCaps.Blending
 * lets its clips overlap and blend.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[Serializable]
	public class AdditiveTransformationClip : PlayableAsset, ITimelineClipAsset
	{
		public AdditiveTransformationBehaviour template = new AdditiveTransformationBehaviour();
		public TimelineClip CustomClipReference { get; set; }
		public ClipCaps clipCaps
		{
			get
			{
				return ClipCaps.Blending;
			}
		}

		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
		{
			var playable = ScriptPlayable<AdditiveTransformationBehaviour>.Create(graph, template);
			playable.GetBehaviour().CustomClipReference = CustomClipReference;
			return playable;
		}
	}
}
