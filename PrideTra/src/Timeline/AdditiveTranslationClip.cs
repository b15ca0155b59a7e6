/*
 * Timeline clip asset for additive translation: each playable it creates clones the serialized
 * template behaviour and receives the TimelineClip that AdditiveTranslationTrack stored on this
 * asset, tying the behaviour to its clip on the timeline.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[Serializable]
	public class AdditiveTranslationClip : PlayableAsset, ITimelineClipAsset
	{
		public AdditiveTranslationBehaviour template = new AdditiveTranslationBehaviour();
		public TimelineClip CustomClipReference { get; set; }

		public ClipCaps clipCaps
		{
			get { return ClipCaps.Blending; }
		}

		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
		{
			var playable = ScriptPlayable<AdditiveTranslationBehaviour>.Create(graph, template);
			var clone = playable.GetBehaviour();
			clone.CustomClipReference = CustomClipReference;
			return playable;
		}
	}
}
