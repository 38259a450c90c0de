// Stand-in for the Daikon Forge Tween library. Our own small stand-in, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using DaikonForge.Tween;

// The global static class the game calls as Tween.MoveTo(...).
public static class Tween
{
    public static Tween<Vector3> MoveTo(Transform transform, Vector3 end, bool useLocalPosition = false)
    {
        return TweenFactory.Position(transform, useLocalPosition).SetEndValue(end);
    }

    // From start to the current position; jumps to start when played.
    public static Tween<Vector3> MoveFrom(Transform transform, Vector3 start)
    {
        var tween = TweenFactory.Position(transform, false);
        tween.SetEndValue(transform.position).SetStartValue(start);
        tween.jumpToStartOnPlay = true;
        return tween;
    }

    public static Tween<Vector3> ScaleTo(Transform transform, Vector3 end)
    {
        return transform.TweenScale().SetEndValue(end);
    }

    public static Tween<float> Alpha(Renderer renderer)
    {
        return renderer.TweenAlpha();
    }
}

namespace DaikonForge.Tween
{
    public enum TweenGroupMode { Sequential }

    public enum TweenLoopType { None, Loop }

    public enum EasingType { BackEaseOut }

    // Maps the elapsed fraction (0..1) to the eased fraction.
    public delegate float EasingFunction(float t);

    public static class TweenEasingFunctions
    {
        public static EasingFunction GetFunction(EasingType type)
        {
            switch (type)
            {
                case EasingType.BackEaseOut: return Easing.Back.EaseOut;
                default: return Easing.Linear.Ease;
            }
        }
    }

    public abstract class TweenBase
    {
        internal bool playing;
        internal float playTime;

        public TweenBase Play()
        {
            Restart();
            playing = true;
            playTime = Time.time;
            TweenRunner.Add(this);
            return this;
        }

        // Ends it without OnCompleted.
        public TweenBase Stop()
        {
            playing = false;
            return this;
        }

        internal abstract void Restart();

        // One frame; true when it has ended.
        internal abstract bool Advance(float dt);
    }

    public class Tween<T> : TweenBase
    {
        private readonly UnityEngine.Object target;
        private readonly Func<T> get;
        private readonly Action<T> set;
        private readonly Func<T, T, float, T> lerp;
        private T start, end, from;
        private bool hasStart, begun;
        private float duration, delay, elapsed;
        private EasingFunction easing = Easing.Linear.Ease;
        private Action<TweenBase> completed;
        internal bool jumpToStartOnPlay;

        public Tween(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.lerp = lerp;
        }

        public Tween<T> SetStartValue(T value) { start = value; hasStart = true; return this; }
        public Tween<T> SetEndValue(T value) { end = value; return this; }
        public Tween<T> SetDuration(float seconds) { duration = seconds; return this; }
        public Tween<T> SetDelay(float seconds) { delay = seconds; return this; }
        public Tween<T> SetEasing(EasingFunction function) { easing = function; return this; }
        public Tween<T> OnCompleted(Action<TweenBase> callback) { completed = callback; return this; }

        internal override void Restart()
        {
            elapsed = 0f;
            begun = false;
            if (jumpToStartOnPlay && target != null) set(start);
        }

        internal override bool Advance(float dt)
        {
            if (target == null)
            {
                playing = false;
                return true;
            }
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun)
            {
                begun = true;
                from = hasStart ? start : get();
            }
            float t = duration > 0f ? (elapsed - delay) / duration : 1f;
            if (t < 1f)
            {
                set(lerp(from, end, easing(t)));
                return false;
            }
            set(end);
            playing = false;
            if (completed != null) completed(this);
            return true;
        }
    }

    // Sequential (the only mode): the first runs now, each next one starts on the frame after the one before ends.
    public class TweenGroup : TweenBase
    {
        private readonly List<TweenBase> tweens = new List<TweenBase>();
        private TweenLoopType loopType;
        private int loopCount, loopsDone, current;

        /// <summary>
        /// The argument is ignored, so a group here only ever plays its tweens in sequence. Daikon
        /// Forge groups can also play their tweens concurrently.
        /// </summary>
        public TweenGroup SetMode(TweenGroupMode value) { return this; }
        public TweenGroup AppendTween(TweenBase tween) { tweens.Add(tween); return this; }
        public TweenGroup SetLoopType(TweenLoopType value) { loopType = value; return this; }
        public TweenGroup SetLoopCount(int value) { loopCount = value; return this; }

        internal override void Restart()
        {
            loopsDone = 0;
            StartLoop();
        }

        private void StartLoop()
        {
            current = 0;
            if (tweens.Count > 0) tweens[0].Restart();
        }

        internal override bool Advance(float dt)
        {
            if (current < tweens.Count && !tweens[current].Advance(dt)) return false;
            if (++current < tweens.Count)
            {
                tweens[current].Restart();
                return false;
            }
            if (loopType == TweenLoopType.Loop && ++loopsDone < loopCount)
            {
                StartLoop();
                return false;
            }
            playing = false;
            return true;
        }
    }

    public static class TweenExtensions
    {
        public static Tween<Vector3> TweenPosition(this Transform transform)
        {
            return TweenFactory.Position(transform, false);
        }

        public static Tween<Vector3> TweenScale(this Transform transform)
        {
            return new Tween<Vector3>(transform, () => transform.localScale, v => transform.localScale = v, TweenFactory.Lerp);
        }

        // The alpha of the renderer's sprite colour.
        public static Tween<float> TweenAlpha(this Renderer renderer)
        {
            var sprite = (SpriteRenderer)renderer;
            return new Tween<float>(renderer, () => sprite.color.a, a =>
            {
                Color c = sprite.color;
                sprite.color = new Color(c.r, c.g, c.b, a);
            }, (a, b, t) => a + (b - a) * t);
        }
    }

    internal static class TweenFactory
    {
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        public static Tween<Vector3> Position(Transform transform, bool local)
        {
            if (local)
                return new Tween<Vector3>(transform, () => transform.localPosition, v => transform.localPosition = v, Lerp);
            return new Tween<Vector3>(transform, () => transform.position, v => transform.position = v, Lerp);
        }
    }

    // Runs the playing tweens on the engine's frames; kept across scene loads, made again once destroyed.
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private readonly List<TweenBase> tweens = new List<TweenBase>();

        public static void Add(TweenBase tween)
        {
            if (instance == null)
            {
                var go = new GameObject("TweenRunner");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            if (!instance.tweens.Contains(tween)) instance.tweens.Add(tween);
        }

        void Update()
        {
            // A tween played during this frame starts on the next one.
            foreach (TweenBase tween in tweens.ToArray())
                if (tween.playing && tween.playTime != Time.time) tween.Advance(Time.deltaTime);
            tweens.RemoveAll(t => !t.playing);
        }
    }
}

namespace DaikonForge.Tween.Easing
{
    public static class Linear
    {
        public static float Ease(float t) { return t; }
    }

    // Overshoots a little past the end and settles.
    public static class Back
    {
        private const float S = 1.70158f;

        public static float EaseOut(float t)
        {
            t -= 1f;
            return t * t * ((S + 1f) * t + S) + 1f;
        }
    }
}
