// Stand-in for the tween library: a small tween engine stepped once a frame by the engine
// stand-in, with the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutQuad,
        OutQuad,
        OutCubic,
        OutExpo,
        InExpo,
        InCirc,
        OutBounce,
        InBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    internal static class Eases
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo:
                    return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InExpo:
                    return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.InCirc:
                    return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InBounce:
                    return 1 - OutBounce(1 - t);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d)
            {
                return n * t * t;
            }
            if (t < 2 / d)
            {
                return n * (t -= 1.5f / d) * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                return n * (t -= 2.25f / d) * t + 0.9375f;
            }
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public abstract class Tween
    {
        internal Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool killed, complete, begun;
        private float elapsed;

        /// <summary>Moves the tween to a time within one loop.</summary>
        internal abstract void Render(float loopTime);

        internal void Goto(float time)
        {
            elapsed = time;
            bool finished = loops > 0 && elapsed >= duration * loops;
            float loopTime = duration;
            bool backwards = loopType == LoopType.Yoyo && loops % 2 == 0;
            if (!finished && duration > 0)
            {
                int loop = (int)(elapsed / duration);
                loopTime = elapsed - loop * duration;
                backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            }
            Render(backwards ? duration - loopTime : loopTime);
            if (finished && !complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        internal void Step(float deltaTime) => Goto(elapsed + deltaTime);
    }

    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        /// <summary>Starts from the target's value at its first step.</summary>
        internal override void Render(float loopTime)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            apply(duration <= 0 ? 1 : Eases.Evaluate(ease, loopTime / duration));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tweens.Add(tween);
            duration += tween.duration * Math.Max(tween.loops, 1);
            return this;
        }

        internal override void Render(float loopTime)
        {
            float start = 0;
            foreach (var tween in tweens)
            {
                if (loopTime >= start)
                {
                    tween.Goto(Math.Min(loopTime - start, tween.duration * Math.Max(tween.loops, 1)));
                }
                start += tween.duration * Math.Max(tween.loops, 1);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), v => setter(v), endValue, duration, Lerp);

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Sequence Sequence() => Add(new Sequence { ease = Ease.Linear });

        internal static Tweener Make<T>(Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return Add(new Tweener(target, duration, () => start = getter(), t => setter(lerp(start, endValue, t))));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>One frame of every running tween; a tween whose target was destroyed is killed.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
            {
                if (!(tween.target is null) && !tween.target)
                {
                    tween.Kill();
                }
                if (!tween.killed)
                {
                    tween.Step(deltaTime);
                    if (tween.complete)
                    {
                        tweens.Remove(tween);
                    }
                }
            }
        }

        internal static int Kill(Object target)
        {
            var killed = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            killed.ForEach(t => t.Kill());
            return killed.Count;
        }

        internal static void KillAll() => tweens.ToList().ForEach(t => t.Kill());
    }

    public sealed class TweenWait : CustomYieldInstruction
    {
        private readonly Tween tween;

        internal TweenWait(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting => !tween.complete && !tween.killed;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static void Kill(this Tween tween)
        {
            tween.killed = true;
            DOTween.tweens.Remove(tween);
        }

        public static bool IsComplete(this Tween tween) => tween.complete;

        public static CustomYieldInstruction WaitForCompletion(this Tween tween) => new TweenWait(tween);
    }

    public static class ShortcutExtensions
    {
        private static Vector3 Position(Transform t, bool local) => local ? t.localPosition : t.position;

        private static void SetPosition(Transform t, bool local, Vector3 v)
        {
            if (local)
            {
                t.localPosition = v;
            }
            else
            {
                t.position = v;
            }
        }

        private static Tweener Move(Transform t, bool local, Vector3 end, float duration, bool snapping) =>
            DOTween.Make(t, () => Position(t, local), v => SetPosition(t, local, v), end, duration, (a, b, p) => Snap(Vector3.LerpUnclamped(a, b, p), snapping));

        private static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z)) : v;

        private static Tweener MoveAxis(Transform t, bool local, bool isX, float end, float duration, bool snapping) =>
            DOTween.Make(t, () => Axis(Position(t, local), isX), v =>
            {
                var p = Position(t, local);
                SetPosition(t, local, isX ? new Vector3(v, p.y, p.z) : new Vector3(p.x, v, p.z));
            }, end, duration, (a, b, p) => snapping ? Mathf.RoundToInt(DOTween.Lerp(a, b, p)) : DOTween.Lerp(a, b, p));

        private static float Axis(Vector3 v, bool isX) => isX ? v.x : v.y;

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Move(t, false, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => MoveAxis(t, false, true, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => MoveAxis(t, false, false, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Move(t, true, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => MoveAxis(t, true, true, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => MoveAxis(t, true, false, endValue, duration, snapping);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration, DOTween.Lerp);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration, DOTween.Lerp);

        /// <summary>
        /// The mode argument is ignored and the Euler angles are lerped directly. A turn from 350
        /// to 10 degrees therefore sweeps 340 degrees backwards here, while DOTween's default Fast
        /// mode takes the shortest way, 20 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped);

        /// <summary>
        /// Shakes around the position it starts from, vibrato times a second, and ends there; with
        /// fadeOut the shake dies down.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored here, and each offset points in a fresh random direction. In
            // DOTween, randomness limits how far that direction may vary, and 0 shakes along a
            // single line.
            int count = Math.Max(1, (int)(vibrato * duration));
            var offsets = Enumerable.Range(0, count + 1).Select(i => i == 0 || i == count
                ? Vector3.zero
                : ((Vector3)Random.insideUnitCircle).normalized * strength * (fadeOut ? 1f - (float)i / count : 1f)).ToArray();
            var start = Vector3.zero;
            return DOTween.Add(new Tweener(t, duration, () => start = t.localPosition, p =>
            {
                float at = p * count;
                int i = Math.Min((int)at, count - 1);
                t.localPosition = Snap(start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], at - i), snapping);
            })).SetEase(Ease.Linear);
        }

        public static Tweener DOColor(this SpriteRenderer renderer, Color endValue, float duration) =>
            DOTween.Make(renderer, () => renderer.color, v => renderer.color = v, endValue, duration, Color.LerpUnclamped);

        /// <summary>Kills the tweens of this target; returns how many.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
