/*
 * Declares a Transform-bound track of additive translation clips mixed by
 * AdditiveTranslationMixerBehaviour. Creating the mixer also stores each TimelineClip on its
 * AdditiveTranslationClip asset, which hands it on to the behaviours it creates; clips with other
 * asset types are skipped.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[TrackColor(0.9411765f, 0.7141868f, 0.3737024f)]
	[TrackClipType(typeof(AdditiveTranslationClip))]
	[TrackBindingType(typeof(Transform))]
	public class AdditiveTranslationTrack : TrackAsset
	{
		public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
		{
			var playable = ScriptPlayable<AdditiveTranslationMixerBehaviour>.Create(graph, inputCount);

			foreach (var c in GetClips())
			{
				var clip = c.asset as AdditiveTranslationClip;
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
