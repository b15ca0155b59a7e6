// Stand-in for Unity's Playables (UnityEngine.Playables): the director, assets, graphs and
// behaviours that timeline tracks build on. Plain: a director holds its asset and time; its time
// moves only when set, and nothing is played, evaluated or bound.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode { Hold }

    public sealed class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }

        public double time { get; set; }

        public double duration => playableAsset == null ? 0 : playableAsset.duration;

        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;

        public bool playOnAwake { get; set; } = true;

        public void Play() { }

        public void Pause() { }

        public void Stop() => time = 0;

        public void Evaluate()
        {
        }

        public void DeferredEvaluate()
        {
        }

        public void SetGenericBinding(Object key, Object value) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        public virtual double duration => 0;
    }

    /// <summary>The playables created in one graph; each one counts as a root, since nothing connects them.</summary>
    public sealed class PlayableGraph
    {
        internal readonly List<Playable> Playables = new List<Playable>();

        public Playable GetRootPlayable(int index) => Playables[index];
    }

    public class Playable
    {
        readonly PlayableGraph _graph;
        readonly Playable[] _inputs;

        internal Playable(PlayableGraph graph, int inputCount)
        {
            _graph = graph;
            _inputs = new Playable[inputCount];
            graph?.Playables.Add(this);
        }

        public PlayableGraph GetGraph() => _graph;

        public int GetInputCount() => _inputs.Length;

        public Playable GetInput(int inputPort) => _inputs[inputPort];

        public double GetTime() => 0;
    }

    public sealed class ScriptPlayable<T> : Playable where T : PlayableBehaviour, new()
    {
        readonly T _behaviour;

        ScriptPlayable(PlayableGraph graph, T behaviour, int inputCount) : base(graph, inputCount) => _behaviour = behaviour;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T>(graph, new T(), inputCount);

        /// <summary>The behaviour is a copy of the template, as in Unity.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template) =>
            new ScriptPlayable<T>(graph, template == null ? new T() : (T)template.Clone(), 0);

        public T GetBehaviour() => _behaviour;
    }

    public abstract class PlayableBehaviour
    {
        internal PlayableBehaviour Clone() => (PlayableBehaviour)MemberwiseClone();

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        public virtual void OnGraphStop(Playable playable)
        {
        }
    }

    public struct FrameData
    {
    }

    public struct PlayableBinding
    {
        internal PlayableBinding(Type outputTargetType) => this.outputTargetType = outputTargetType;

        public Type outputTargetType { get; }
    }
}
