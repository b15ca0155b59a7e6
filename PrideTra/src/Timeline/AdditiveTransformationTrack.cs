/*
 * Declares a Transform-bound track of additive rotation clips mixed by
 * AdditiveTransformationMixerBehaviour, created with inputCount input slots. Creating the mixer
 * also stores each TimelineClip on its AdditiveTransformationClip asset as CustomClipReference;
 * clips whose asset is another type are skipped.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[TrackColor(0.9411765f, 0.7141868f, 0.3737024f)]
	[TrackClipType(typeof(AdditiveTransformationClip))]
	[TrackBindingType(typeof(Transform))]
	public class AdditiveTransformationTrack : TrackAsset
	{
		public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
		{
			var playable = ScriptPlayable<AdditiveTransformationMixerBehaviour>.Create(graph, inputCount);

			foreach (var c in GetClips())
			{
				var clip = c.asset as AdditiveTransformationClip;
				if (clip != null)
					clip.CustomClipReference = c;
			}

			return playable;
		}

		public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
		{
			base.GatherProperties(director, driver);
		}
	}
}
