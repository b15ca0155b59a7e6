// Stand-in for DOTween (DG.Tweening): tweens and sequences run over simulated time in the player loop,
// from the frame after they are made; they reach their end values and run their callbacks in order.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only some of DOTween's eases are defined in this stub; the real Ease enum has more, such as
    /// Linear.
    /// </summary>
    public enum Ease { InSine, OutSine, InOutSine, OutQuad, InCubic, InOutCubic, OutExpo, InBack, OutBack, OutBounce }

    /// <summary>
    /// Only two rotate modes exist in this stub; DOTween also has FastBeyond360 and WorldAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public static class DOTween
    {
        static readonly List<Tween> Active = new List<Tween>();
        static DOTweenComponent _runner;

        public static Sequence Sequence() => Register(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweens.Make(null, () => getter(), v => setter(v), endValue, duration, Tweens.Lerp, (a, b) => a + b);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Tweens.Make(null, () => getter(), v => setter(v), endValue, duration, Tweens.Lerp);

        /// <summary>Kills the playing tweens and sequences that have this target (a sequence also when a tween in it has it).</summary>
        public static int Kill(object target, bool complete = false)
        {
            List<Tween> doomed = Active.Where(t => t.Targets(target)).ToList();
            foreach (Tween t in doomed)
                t.Kill(complete);
            return doomed.Count;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            if (_runner == null)
            {
                Active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            tween.CreatedFrame = Time.frameCount;
            Active.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => Active.Remove(tween);

        internal static void Update()
        {
            foreach (Tween t in Active.ToList())
            {
                if (!t.IsRunning || t.CreatedFrame == Time.frameCount)
                    continue;
                if (t.TargetDestroyed)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Goto(t.Elapsed + Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + e);
                    t.Kill();
                }
            }
        }
    }

    /// <summary>The hidden object whose Update moves every playing tween.</summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback OnPlayCallback;
        internal object Target;
        internal float Delay, Duration, Elapsed;
        internal bool Relative, Started, Completed, Killed;
        internal Sequence Parent;
        internal int CreatedFrame;

        internal bool IsRunning => !Completed && !Killed;

        internal float FullDuration => Delay + Duration;

        internal bool TargetDestroyed => Target is UnityEngine.Object o && o == null;

        internal virtual bool Targets(object target) => ReferenceEquals(Target, target);

        /// <summary>Captures the start values, when the tween begins to play.</summary>
        internal virtual void Begin() { }

        /// <summary>Shows the state at `time` seconds into the tween (after its delay).</summary>
        internal abstract void Render(float time);

        /// <summary>Moves to `time` seconds after the tween was started (delay included), completing it at its end.</summary>
        internal void Goto(float time)
        {
            if (!IsRunning)
                return;
            Elapsed = time;
            if (time < Delay)
                return;
            if (!Started)
            {
                Started = true;
                Begin();
                Invoke(OnPlayCallback);
            }
            bool done = time >= FullDuration;
            Render(done ? Duration : time - Delay);
            if (!done || !IsRunning)
                return;
            Completed = true;
            if (Parent == null)
                DOTween.Remove(this);
            Invoke(onComplete);
        }

        public void Kill(bool complete = false)
        {
            if (!IsRunning)
                return;
            if (complete)
                Goto(FullDuration);
            Killed = true;
            DOTween.Remove(this);
        }

        /// <summary>Waits until the tween is complete or killed.</summary>
        public CustomYieldInstruction WaitForCompletion() => new WaitWhile(() => IsRunning);

        internal static void Invoke(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Ease EaseType = Ease.OutQuad;
        internal AnimationCurve EaseCurve;

        internal abstract void Apply(float factor);

        internal override void Render(float time)
        {
            float t = Duration <= 0f ? 1f : Math.Min(time / Duration, 1f);
            Apply(t >= 1f ? 1f : EaseCurve != null ? EaseCurve.Evaluate(t) : Tweens.Evaluate(EaseType, t));
        }
    }

    /// <summary>A tween of one value read by a getter and written by a setter.</summary>
    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> _get;
        readonly Action<T> _set;
        readonly Func<T, T, float, T> _lerp;
        readonly Func<T, T, T> _add;
        T _start, _end;

        internal ValueTweener(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            Target = target;
            _get = get;
            _set = set;
            _end = end;
            Duration = duration;
            _lerp = lerp;
            _add = add;
        }

        internal override void Begin()
        {
            _start = _get();
            // Tweens made without an add function (colours, fades, volumes and rotations) ignore
            // SetRelative in this stub, and a sequence never uses it; in DOTween a relative end
            // value is added to the start value for these too.
            if (Relative && _add != null)
                _end = _add(_start, _end);
        }

        internal override void Apply(float factor) => _set(_lerp(_start, _end, factor));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        float _lastInsert;
        float _rendered = -1f;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(Duration, t);

        public Sequence Join(Tween t) => Insert(_lastInsert, t);

        Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.Parent = this;
            Add(atPosition, t, null);
            Duration = Math.Max(Duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(Duration, null, callback);
            return this;
        }

        void Add(float at, Tween tween, TweenCallback callback)
        {
            _lastInsert = at;
            int i = _items.Count;
            while (i > 0 && _items[i - 1].at > at)
                i--;
            _items.Insert(i, (at, tween, callback));
        }

        internal override bool Targets(object target) =>
            base.Targets(target) || _items.Any(item => item.tween != null && item.tween.Targets(target));

        internal override void Render(float time)
        {
            float from = _rendered;
            _rendered = time;
            foreach (var item in _items.ToList())
            {
                if (Killed || item.at > time)
                    return;
                if (item.callback != null)
                {
                    if (item.at > from)
                        Invoke(item.callback);
                }
                else if (item.tween.TargetDestroyed)
                    item.tween.Killed = true;
                else
                    item.tween.Goto(time - item.at);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Only tweeners take an ease in this stub, so a sequence can't be eased, unlike DOTween,
        /// whose SetEase works on any tween.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.EaseType = ease;
            t.EaseCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tweener
        {
            t.EaseCurve = curve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.Relative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnPlayCallback = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Make(target, () => target.position, v => target.position = v, endValue, duration, Tweens.Lerp, Tweens.Add);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.position, v => target.position = v, 2, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Tweens.Lerp, Tweens.Add);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, RotateMode.Fast);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweens.Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Tweens.Make(target, () => target.rotation, q => target.rotation = q, endValue, duration, Tweens.Lerp);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweens.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Tweens.Lerp, Tweens.Add);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Tweens.Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        /// <summary>Jitters the local position within the strength, fading out if asked, and ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Tweens.Make(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration, (s, e, t) =>
            {
                if (t >= 1f)
                    return s;
                // Vibrato, randomness and snapping are ignored in this stub, and every frame draws
                // a fresh random offset around the start; in DOTween they set how often the shake
                // moves, how far its direction may vary and whether values are rounded.
                float k = fadeOut ? 1f - t : 1f;
                return Tweens.Add(s, new Vector3(Tweens.Jitter(strength.x * k), Tweens.Jitter(strength.y * k), Tweens.Jitter(strength.z * k)));
            });

        public static Tweener DOColor(this Material target, Color endValue, float duration) =>
            Tweens.Make(target, () => target.color, c => target.color = c, endValue, duration, Tweens.Lerp);

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) =>
            Tweens.Make(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, Tweens.Lerp);

        public static Tweener DOColor(this Light target, Color endValue, float duration) =>
            Tweens.Make(target, () => target.color, c => target.color = c, endValue, duration, Tweens.Lerp);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            Tweens.Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, Tweens.Lerp);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Tweens.Make(target, () => target.volume, v => target.volume = v, endValue, duration, Tweens.Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    /// <summary>Building blocks of the shortcuts: value tweens, interpolation and the ease curves.</summary>
    static class Tweens
    {
        static readonly System.Random Random = new System.Random();

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null) =>
            DOTween.Register(new ValueTweener<T>(target, get, set, end, duration, lerp, add));

        /// <summary>A tween of one axis (0 x, 1 y, 2 z) of a vector property.</summary>
        internal static Tweener Axis(object target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration) =>
            Make(target, () => axis == 0 ? get().x : axis == 1 ? get().y : get().z, f =>
            {
                Vector3 v = get();
                set(new Vector3(axis == 0 ? f : v.x, axis == 1 ? f : v.y, axis == 2 ? f : v.z));
            }, end, duration, Lerp, (a, b) => a + b);

        internal static Tweener Rotate(object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode) =>
            mode == RotateMode.LocalAxisAdd
                ? Make(target, get, set, Quaternion.identity, duration, (s, e, t) => s * Quaternion.Euler(end.x * t, end.y * t, end.z * t))
                : Make(target, get, set, Quaternion.Euler(end), duration, Lerp);

        internal static float Jitter(float range) => (float)(Random.NextDouble() * 2 - 1) * range;

        internal static float Lerp(float a, float b, float t) => t == 1f ? b : a + (b - a) * t;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));

        internal static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        internal static Color Lerp(Color a, Color b, float t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));

        /// <summary>Normalised interpolation along the shorter way; exactly the end rotation at 1.</summary>
        internal static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            if (t >= 1f)
                return b;
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            var q = new Quaternion(Lerp(a.x, sign * b.x, t), Lerp(a.y, sign * b.y, t), Lerp(a.z, sign * b.z, t), Lerp(a.w, sign * b.w, t));
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return length < 1e-6f ? b : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2 - 2 * t, 3) / 2f;
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InBack:
                    return t * t * ((back + 1f) * t - back);
                case Ease.OutBack:
                    float u = t - 1f;
                    return 1f + u * u * ((back + 1f) * u + back);
                case Ease.OutBounce:
                    return Bounce(t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
                return n * t * t;
            if (t < 2f / d)
                return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d)
                return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
