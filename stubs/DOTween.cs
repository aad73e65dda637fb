// Stand-in for DOTween (not Demigiant's code): tweens that run on the stand-in engine's frame loop. A tween waits
// its delay, takes the value it starts from, moves it to the end value over the duration along the ease curve,
// loops (Restart, or Incremental that goes on from where the last loop ended), then calls OnComplete.
// A zero duration ends on the next frame. Tweens of a destroyed target stop without completing.
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutCubic, OutQuint, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public sealed class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;

        internal Func<V4> get;
        internal Action<V4> set;
        internal Func<V4, V4> end;               // the end value for a start value
        internal Func<float, V4> wobble;         // added along the way (jumps, shakes), zero at both ends
        V4 from, to, delta;
        int loop = -1;
        internal readonly int bornFrame = Engine.frame;

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances the tween; false once it is over.</summary>
        internal bool Step(float dt)
        {
            if (target == null) return false;
            elapsed += dt;
            if (elapsed < delay - 1e-5f) return true;
            float p = duration <= 0 ? loops < 0 ? 1 : loops : (elapsed - delay) / duration;
            bool over = loops >= 0 && p >= loops - 1e-5f;
            int current = over ? loops - 1 : (int)p;
            while (loop < current)
            {
                if (++loop == 0)
                {
                    from = get();
                    to = end(from);
                    delta = to - from;
                }
                else if (loopType == LoopType.Incremental)
                {
                    from = to;
                    to = from + delta;
                }
            }
            float t = over ? 1 : p - current;
            float e = Curve(ease, t);
            set(V4.Lerp(from, to, e) + (wobble?.Invoke(t) ?? V4.Zero));
            if (!over) return true;
            if (onComplete != null) Engine.Guard(() => onComplete());
            return false;
        }

        static float Curve(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.OutQuint: return 1 - MathF.Pow(1 - t, 5);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * MathF.Pow(t - 1, 3) + c1 * MathF.Pow(t - 1, 2);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    internal static class TweenRunner
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>A tween takes its first step in the frame after the one it was made in.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.bornFrame < Engine.frame && tweens.Contains(t) && !t.Step(dt)) tweens.Remove(t);
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<V4> get, Action<V4> set, Func<V4, V4> end,
            Func<float, V4> wobble = null)
        {
            var t = new Tweener { target = target, duration = duration, get = get, set = set, end = end, wobble = wobble };
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);
        static Vector3 P(V4 v) => new Vector3(v.X, v.Y, v.Z);

        static Tweener Position(Transform t, float duration, bool local, Func<V4, V4> end, Func<float, V4> wobble = null) =>
            TweenRunner.Add(t, duration, () => V(local ? t.localPosition : t.position),
                v => { if (local) t.localPosition = P(v); else t.position = P(v); }, end, wobble);

        static Tweener Scale(Transform t, float duration, Func<V4, V4> end) =>
            TweenRunner.Add(t, duration, () => V(t.localScale), v => t.localScale = P(v), end);

        // one number of the target, the others left as they are
        static Tweener Single(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float endValue) =>
            TweenRunner.Add(target, duration, () => new V4(get(), 0, 0, 0), v => set(v.X), s => new V4(endValue, 0, 0, 0));

        /// <summary>
        /// In this stub, snapping is ignored by every shortcut that takes it, whereas DOTween
        /// rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Position(t, duration, false, s => V(endValue));
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            Single(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Single(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Position(t, duration, true, s => V(endValue));
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Single(t, duration, () => t.localPosition.y,
                y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => Scale(t, duration, s => V(endValue));
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            Single(t, duration, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Single(t, duration, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue);

        /// <summary>Fast takes the shortest way to the end angles; FastBeyond360 turns by the whole difference.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenRunner.Add(t, duration, () => V(t.eulerAngles), v => t.rotation = Quaternion.Euler(P(v)),
                s => mode == RotateMode.FastBeyond360 ? V(endValue)
                    : s + new V4(Shortest(s.X, endValue.x), Shortest(s.Y, endValue.y), Shortest(s.Z, endValue.z), 0));

        static float Shortest(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        /// <summary>Arcs to the end point in numJumps jumps (at least one) of the given height.</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            // DOTween's DOJump returns a Sequence; here a single Tweener makes the arc by adding a
            // wobble to a straight move.
            return Position(t, duration, false, s => V(endValue), p =>
            {
                float f = p * jumps % 1;
                return new V4(0, jumpPower * 4 * f * (1 - f), 0, 0);
            });
        }

        /// <summary>Wobbles around where it started in its parent, ending there.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Position(t, duration, true, s => s, Shake(duration, strength, vibrato, fadeOut, true));

        /// <summary>Wobbles about the z axis, ending at the angle it started from.</summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10,
            float randomness = 90, bool fadeOut = true) =>
            TweenRunner.Add(t, duration, () => V(t.eulerAngles), v => t.rotation = Quaternion.Euler(P(v)), s => s,
                Shake(duration, strength, vibrato, fadeOut, false));

        /// <summary>
        /// The shake methods never pass randomness in, so here each offset takes any direction in
        /// the plane whatever value is given, whereas DOTween uses it (0 to 180) to set how far the
        /// shake may stray from one direction, with 0 keeping a single direction.
        /// </summary>
        static Func<float, V4> Shake(float duration, float strength, int vibrato, bool fadeOut, bool inPlane)
        {
            int steps = Math.Max(1, (int)(vibrato * duration));
            var offsets = new V4[steps];
            for (int i = 0; i < steps; i++)
                offsets[i] = inPlane ? new V4(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0, 0)
                    : new V4(0, 0, UnityEngine.Random.Range(-1f, 1f), 0);
            return p => p >= 1 ? V4.Zero : offsets[Math.Min(steps - 1, (int)(p * steps))] * strength * (fadeOut ? 1 - p : 1);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Single(r, duration, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), endValue);

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            TweenRunner.Add(r, duration, () => new V4(r.color.r, r.color.g, r.color.b, r.color.a),
                v => r.color = new Color(v.X, v.Y, v.Z, v.W), s => new V4(endValue.r, endValue.g, endValue.b, endValue.a));

        /// <summary>Stops the target's tweens where they are.</summary>
        public static int DOKill(this Component target, bool complete = false) =>
            TweenRunner.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
    }
}
