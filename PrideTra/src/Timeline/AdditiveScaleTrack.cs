/*
 * Timeline track that binds a Transform and holds AdditiveScaleClip clips. Building the mixer also
 * stores each TimelineClip on its AdditiveScaleClip asset so that clip playables can read their
 * own timing; clip assets of any other type are skipped.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
    [TrackColor(0.9411765f, 0.7141868f, 0.3737024f)]
    [TrackClipType(typeof(AdditiveScaleClip))]
    [TrackBindingType(typeof(Transform))]
    public class AdditiveScaleTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var playable = ScriptPlayable<AdditiveScaleMixerBehaviour>.Create(graph, inputCount);

            foreach (var timelineClip in GetClips())
            {
                if (!(timelineClip.asset is AdditiveScaleClip scaleClip))
                    continue;

                scaleClip.CustomClipReference = timelineClip;
            }
            return playable;
        }

        public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
            base.GatherProperties(director, driver);
        }
    }
}
