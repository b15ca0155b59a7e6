// Stand-in for Unity's Timeline (UnityEngine.Timeline): timeline assets, tracks, clips and the
// track attributes. Plain: tracks and clips are held, not played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// A timeline's duration is the latest clip end across its tracks, and each track's playable
    /// gets one input per clip.
    /// </summary>
    public class TimelineAsset : PlayableAsset
    {
        public class EditorSettings
        {
            public double frameRate { get; } = 60;
        }

        internal readonly List<TrackAsset> Tracks = new List<TrackAsset>();

        public EditorSettings editorSettings { get; } = new EditorSettings();

        /// <summary>The end of the last clip on any track, or 0 when there is none.</summary>
        public override double duration => Tracks.Select(t => t.duration).DefaultIfEmpty(0).Max();

        public IEnumerable<TrackAsset> GetOutputTracks() => Tracks;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => new Playable(graph, Tracks.Count);
    }

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> Clips = new List<TimelineClip>();

        /// <summary>One output, of the type that the track's TrackBindingType attribute names (null without one).</summary>
        public virtual IEnumerable<PlayableBinding> outputs
        {
            get { yield return new PlayableBinding(GetType().GetCustomAttribute<TrackBindingTypeAttribute>()?.type); }
        }

        public override double duration => Clips.Select(c => c.end).DefaultIfEmpty(0).Max();

        public IEnumerable<TimelineClip> GetClips() => Clips;

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => new Playable(graph, inputCount);

        public sealed override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => CreateTrackMixer(graph, owner, Clips.Count);

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }
    }

    /// <summary>
    /// Start, duration and asset have no setter here, so they stay 0, 0 and null, while in Unity
    /// all three can be set.
    /// </summary>
    public class TimelineClip
    {
        public double start { get; }

        public double duration { get; }

        public double end => start + duration;

        public Object asset { get; }
    }

    public enum ClipCaps
    {
        Blending = 1 << 4
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public interface IPropertyCollector
    {
    }

    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) => this.type = type;

        public Type type { get; }
    }
}
