/*
 * Timeline clip asset for additive scale. Each playable is built from the template behaviour and
 * given this asset's CustomClipReference, which AdditiveScaleTrack.CreateTrackMixer sets to the
 * TimelineClip holding the asset.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace PrideTra.Timeline
{
    [Serializable]
    public class AdditiveScaleClip : PlayableAsset, ITimelineClipAsset
    {
        public AdditiveScaleBehaviour template = new AdditiveScaleBehaviour();
        public TimelineClip CustomClipReference { get; set; }
        public ClipCaps clipCaps
        {
            get
            {
                // Allows clips to overlap and blend on the track.
                return ClipCaps.Blending;
            }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<AdditiveScaleBehaviour>.Create(graph, template);
            playable.GetBehaviour().CustomClipReference = CustomClipReference;
            return playable;
        }

    }
}
