/*
 * Declares a GameObject-bound track of method-call clips mixed by FunctionCallMixerBehaviour.
 * Creating the mixer records each clip's start time on its FunctionCallClip asset, so the mixer
 * can fire each clip's method once root time reaches that start.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
	[TrackColor(0.60546875f, 0.7734375f, 0.23828125f)]
	[TrackClipType(typeof(FunctionCallClip))]
	[TrackBindingType(typeof(GameObject))]
	public class FunctionCallTrack : TrackAsset
	{
		public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
		{
			var playable = ScriptPlayable<FunctionCallMixerBehaviour>.Create(graph, inputCount);

			foreach (var c in GetClips())
			{
				var clip = c.asset as FunctionCallClip;
				if (clip != null)
					clip.CustomClipStart = c.start;
			}

			return playable;
		}

		public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
		{
			base.GatherProperties(director, driver);
		}
	}
}
