// DOTween 替身（DG.Tweening）：补间随帧从起始值走到终值，SetDelay 之后开始；Yoyo 往返；OnComplete 在结束时调用一次；缓动按线性处理。
// Stand-in for DOTween, with the members the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Object target;
        internal Func<float> getStart;
        internal Action<float, float> apply; // (起始值, 进度 0..1)
        internal float duration, delay, elapsed, start;
        internal bool begun;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        public Tweener SetDelay(float d) { delay = d; return this; }
        /// <summary>
        /// Ignored here, unlike DOTween, where SetAutoKill(false) keeps a finished tween alive.
        /// </summary>
        public Tweener SetAutoKill(bool autoKill = true) => this;
        public Tweener SetEase(Ease ease) => this;
        /// <summary>
        /// A count of -1 jumps to the end value and completes on the first step here, unlike
        /// DOTween, where -1 loops forever.
        /// </summary>
        public Tweener SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>返回 true 表示补间结束</summary>
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun)
            {
                begun = true;
                start = getStart();
            }
            float t = duration <= 0f ? loops : (elapsed - delay) / duration;
            bool done = t >= loops;
            if (done) t = loops;
            int loop = Math.Min((int)t, loops - 1);
            float p = t - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            apply(start, p);
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener To(Object target, Func<float> get, Action<float, float> apply, float duration)
        {
            var t = new Tweener { target = target, getStart = get, apply = apply, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static void Advance(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
                if (tweens.Contains(t) && t.Advance(dt)) tweens.Remove(t);
        }

        /// <summary>
        /// The complete argument is ignored: tweens are dropped without reaching their end values
        /// or running OnComplete, unlike DOTween with complete set to true.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            int n = tweens.Count;
            tweens.Clear();
            return n;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) => a + (b - a) * p;

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = t.localScale;
            return DOTween.To(t, () => 0f, (s, p) => t.localScale = from + (end - from) * p, duration).OnStart(() => from = t.localScale);
        }
        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.y, (s, p) => t.position = new Vector3(t.position.x, Lerp(s, end, p), t.position.z), duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.localPosition.y, (s, p) => t.localPosition = new Vector3(t.localPosition.x, Lerp(s, end, p), t.localPosition.z), duration);
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            DOTween.To(g, () => g.color.a, (s, p) => g.color = new Color(g.color.r, g.color.g, g.color.b, Lerp(s, end, p)), duration);
        public static Tweener DOColor(this Graphic g, Color end, float duration)
        {
            Color from = g.color;
            return DOTween.To(g, () => 0f, (s, p) => g.color = Color.Lerp(from, end, p), duration).OnStart(() => from = g.color);
        }

        static Tweener OnStart(this Tweener t, Action action)
        {
            Func<float> get = t.getStart;
            t.getStart = () => { action(); return get(); };
            return t;
        }
    }
}
