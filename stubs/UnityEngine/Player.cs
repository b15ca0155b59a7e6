// Stand-in for the Unity player: boots a first scene (build index 0), calls the
// [RuntimeInitializeOnLoadMethod] methods, then runs frames: Start, FixedUpdate, Update, coroutines,
// LateUpdate, then the objects destroyed in the frame. Time is simulated: each frame lasts FrameTime
// seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    /// <summary>The engine's player loop; a host program or a test boots it and steps frames.</summary>
    public static class Player
    {
        static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> Routines = new List<Coroutine>();
        static readonly List<(Object target, float time)> Doomed = new List<(Object, float)>();

        /// <summary>The simulated length of a frame, in seconds.</summary>
        public static float FrameTime = 1f / 60f;

        public static bool IsRunning { get; private set; } = true;

        /// <summary>Loads the boot scene at build index 0 and calls the game's [RuntimeInitializeOnLoadMethod] methods.</summary>
        public static void Boot(string bootScene, params Assembly[] scripts)
        {
            // -single-instance: as in Unity's player, a second player exits at once.
            using (var self = System.Diagnostics.Process.GetCurrentProcess())
            {
                if (Environment.GetCommandLineArgs().Contains("-single-instance") &&
                    System.Diagnostics.Process.GetProcessesByName(self.ProcessName).Any(p => p.Id != self.Id))
                {
                    Debug.Log("Another instance is already running: exiting");
                    IsRunning = false;
                    return;
                }
            }
            IsRunning = true;
            SceneManager.LoadBootScene(bootScene);
            foreach (MethodInfo m in scripts.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null))
                m.Invoke(null, null);
        }

        /// <summary>Runs frames until Application.Quit or until the condition holds; false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = int.MaxValue, int sleepMilliseconds = 0)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (!IsRunning || condition())
                    return true;
                Frame();
                if (sleepMilliseconds > 0)
                    System.Threading.Thread.Sleep(sleepMilliseconds);
            }
            return condition();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            RunUntil(() => Time.unscaledTime >= end);
        }

        internal static void Quit() => IsRunning = false;

        public static void Frame()
        {
            Time.Advance(FrameTime);
            SceneManager.Progress();
            foreach (MonoBehaviour b in Behaviours.ToList())
            {
                if (!b.Enabled || b.Started || b._destroyed)
                    continue;
                b.Started = true;
                Messages.Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, just before Update. Unity runs it zero
            // or more times per frame to keep a fixed timestep apart from the frame length.
            foreach (MonoBehaviour b in Behaviours.ToList())
                if (b.Enabled && b.Started && !b._destroyed)
                    Messages.Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in Behaviours.ToList())
                if (b.Enabled && b.Started && !b._destroyed)
                    Messages.Send(b, "Update");
            foreach (Coroutine routine in Routines.ToList())
                if (!routine.Owner._destroyed && routine.Owner.gameObject.activeInHierarchy)
                    routine.Step();
            foreach (MonoBehaviour b in Behaviours.ToList())
                if (b.Enabled && b.Started && !b._destroyed)
                    Messages.Send(b, "LateUpdate");
            foreach (var doomed in Doomed.Where(d => d.time <= Time.time).ToList())
            {
                Doomed.Remove(doomed);
                DestroyNow(doomed.target);
            }
        }

        internal static IEnumerable<GameObject> AllGameObjects() => Objects.Where(go => !go._destroyed).ToList();

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void ComponentAdded(Component component)
        {
            if (!(component is MonoBehaviour b))
                return;
            Behaviours.Add(b);
            if (b.gameObject.activeInHierarchy)
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.Awoken)
            {
                b.Awoken = true;
                Messages.Send(b, "Awake");
            }
            if (b.enabled && !b.Enabled && !b._destroyed)
            {
                b.Enabled = true;
                Messages.Send(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (!b.Enabled)
                return;
            b.Enabled = false;
            Messages.Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (GameObject child in go.Hierarchy().Where(c => c.activeSelf).ToList())
                foreach (MonoBehaviour b in child.ComponentList.OfType<MonoBehaviour>().ToList())
                {
                    if (active)
                        Wake(b);
                    else
                    {
                        Sleep(b);
                        StopAllCoroutines(b);
                    }
                }
        }

        internal static void EnabledChanged(MonoBehaviour b, bool enabled)
        {
            if (!b.gameObject.activeInHierarchy)
                return;
            if (enabled)
                Wake(b);
            else
                Sleep(b);
        }

        internal static void ScheduleDestroy(Object target) => Doomed.Add((target, Time.time));

        internal static void DestroyNow(Object target)
        {
            if (target._destroyed)
                return;
            if (target is GameObject go)
            {
                foreach (GameObject child in go.Hierarchy().Reverse().ToList())
                {
                    foreach (MonoBehaviour b in child.ComponentList.OfType<MonoBehaviour>().ToList())
                        Retire(b);
                    child.OnDestroyed();
                    Objects.Remove(child);
                }
                go.transform?.OnDestroyed();
            }
            else if (target is MonoBehaviour b)
            {
                Retire(b);
                b.gameObject.ComponentList.Remove(b);
                b.OnDestroyed();
            }
            else
            {
                (target as Component)?.gameObject.ComponentList.Remove((Component)target);
                target.OnDestroyed();
            }
        }

        static void Retire(MonoBehaviour b)
        {
            if (b._destroyed)
                return;
            Sleep(b);
            if (b.Awoken)
                Messages.Send(b, "OnDestroy");
        }

        internal static void BehaviourDestroyed(MonoBehaviour b)
        {
            Behaviours.Remove(b);
            StopAllCoroutines(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A routine starts here even when the owner's GameObject is inactive, and its first
            // step runs at once. Unity refuses to start a coroutine on an inactive object and logs
            // an error instead.
            if (routine == null)
                throw new NullReferenceException("routine is null");
            var coroutine = new Coroutine(owner, routine);
            Routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.Owner == owner)
                routine.Stop();
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in Routines.Where(c => c.Owner == owner).ToList())
                c.Stop();
        }

        internal static void Finished(Coroutine routine) => Routines.Remove(routine);
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset() { }
    }

    /// <summary>A running routine: a stack of nested IEnumerators, each waiting on what it last yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _waitingOn;
        internal readonly MonoBehaviour Owner;
        internal bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Player.Finished(this);
        }

        bool Waiting()
        {
            switch (_waitingOn)
            {
                case WaitForSeconds w:
                    return Time.time < w.End;
                case WaitForSecondsRealtime w:
                    return Time.realtimeSinceStartup < w.End;
                case AsyncOperation op:
                    return !op.isDone;
                case Coroutine c:
                    return !c.Done;
                default:
                    return false;
            }
        }

        internal void Step()
        {
            if (Done || Waiting())
                return;
            _waitingOn = null;
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                if (current is CustomYieldInstruction custom)
                {
                    _stack.Push(custom);
                    return;
                }
                _waitingOn = current;
                if (current is WaitForSeconds w)
                    w.End = Time.time + w.Seconds;
                else if (current is WaitForSecondsRealtime r)
                    r.End = Time.realtimeSinceStartup + r.waitTime;
                return;
            }
            Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        internal float End;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float End;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public float waitTime { get; }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => _predicate();
    }

    /// <summary>Work that completes on a later frame; `completed` is raised once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        public virtual float progress => isDone ? 1f : 0f;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                    value(this);
                else
                    _completed += value;
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            if (isDone)
                return;
            isDone = true;
            _completed?.Invoke(this);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Follows the simulated clock here, so it advances by FrameTime each frame however long a
        /// frame really takes. In Unity it is wall-clock time since startup. As a result,
        /// WaitForSecondsRealtime also waits in simulated time.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            // deltaTime is never capped here. Unity limits it to Time.maximumDeltaTime, so a large
            // FrameTime gives longer steps than Unity would.
            deltaTime = frameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }
}
