/*
 * Timeline clip asset that names a method to call; each playable it creates clones the template
 * behaviour and copies in the start time FunctionCallTrack stored, which the mixer compares
 * against root time.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[Serializable]
	public class FunctionCallClip : PlayableAsset, ITimelineClipAsset
	{
		public FunctionCallBehaviour template = new FunctionCallBehaviour ();

		public double CustomClipStart
		{
			get; set;
		}

		public ClipCaps clipCaps
		{
			get { return ClipCaps.Blending; }
		}

		public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
		{
			var playable = ScriptPlayable<FunctionCallBehaviour>.Create(graph, template);
			var clone = playable.GetBehaviour();
			clone.CustomClipStart = CustomClipStart;
			return playable;
		}
	}
}
