// Stands in for DOTween (DG.Tweening): tweens and sequences that move values frame by frame on the
// engine's update, with delays, loops, eases, speed-based durations and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset = 0, Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, InQuad = 5, OutQuad = 6, InOutQuad = 7, InCubic = 8,
        OutCubic = 9, InOutCubic = 10, InQuart = 11, OutQuart = 12, InOutQuart = 13, InQuint = 14, OutQuint = 15, InOutQuint = 16,
        InExpo = 17, OutExpo = 18, InOutExpo = 19, InCirc = 20, OutCirc = 21, InOutCirc = 22, InElastic = 23, OutElastic = 24,
        InOutElastic = 25, InBack = 26, OutBack = 27, InOutBack = 28, InBounce = 29, OutBounce = 30, InOutBounce = 31,
        Flash = 32, InFlash = 33, OutFlash = 34, InOutFlash = 35, INTERNAL_Zero = 36, INTERNAL_Custom = 37
    }
    public enum LoopType { Restart = 0, Yoyo = 1, Incremental = 2 }
    public enum PathType { Linear = 0, CatmullRom = 1, CubicBezier = 2 }
    public enum PathMode { Ignore = 0, Full3D = 1, TopDown2D = 2, Sidescroller2D = 3 }
    public enum RotateMode { Fast = 0, FastBeyond360 = 1, WorldAxisAdd = 2, LocalAxisAdd = 3 }
    public enum ScrambleMode { None = 0, All = 1, Uppercase = 2, Lowercase = 3, Numerals = 4, Custom = 5 }
    public enum UpdateType { Normal = 0, Late = 1, Fixed = 2, Manual = 3 }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
    public enum LogBehaviour { Default = 0, Verbose = 1, ErrorsOnly = 2 }
    public enum AutoPlay { None = 0, AutoPlaySequences = 1, AutoPlayTweeners = 2, All = 3 }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -1;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        public TweenCallback<int> onWaypointChange;

        internal float m_Delay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = DOTween.defaultEaseType;
        internal float m_Overshoot = 1.70158f, m_Period;
        internal bool m_SpeedBased;
        internal bool m_Relative;
        internal bool m_AutoKill = DOTween.defaultAutoKill;
        internal bool m_IgnoreTimeScale;
        internal TweenCallback m_OnStart;
        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_Complete;
        internal int m_CompletedLoops;
        internal float m_Elapsed;
        internal Sequence m_Parent;
        internal bool m_StartupDone;

        public bool active { get { return m_Active; } }

        internal float FullDuration { get { return m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * m_Loops; } }

        internal virtual void Startup() { }
        internal abstract void Apply(float t, int loop);

        internal static bool TargetGone(object target)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal void EnsureStartup()
        {
            if (m_StartupDone) return;
            m_StartupDone = true;
            Startup();
        }

        /// Puts the tween at time t (since it was first played, delay included).
        internal void GotoTime(float t)
        {
            if (!m_Active) return;
            if (t < m_Delay && !m_Complete) return;
            if (!m_Started)
            {
                m_Started = true;
                EnsureStartup();
                Call(m_OnStart);
                if (!m_Active) return;
            }
            float tt = Math.Max(0f, t - m_Delay);
            bool complete = false;
            int loop;
            float local;
            if (m_Duration <= 0f)
            {
                loop = m_Loops < 0 ? 0 : Math.Max(0, m_Loops - 1);
                local = 1f;
                complete = m_Loops >= 0;
            }
            else
            {
                loop = (int)Math.Floor(tt / m_Duration);
                if (m_Loops >= 0 && loop >= m_Loops)
                {
                    loop = m_Loops - 1;
                    complete = true;
                    local = 1f;
                }
                else local = (tt - loop * m_Duration) / m_Duration;
            }
            while (m_CompletedLoops < loop && m_Active)
            {
                m_CompletedLoops++;
                Call(onStepComplete);
            }
            if (!m_Active) return;
            bool backwards = m_LoopType == LoopType.Yoyo && (loop % 2) == 1;
            float p = backwards ? 1f - local : local;
            Apply(EaseManager.Evaluate(m_Ease, p, m_Overshoot, m_Period), m_LoopType == LoopType.Incremental ? loop : 0);
            Call(onUpdate);
            if (complete && !m_Complete && m_Active)
            {
                m_Complete = true;
                m_CompletedLoops = Math.Max(m_CompletedLoops, m_Loops);
                Call(onStepComplete);
                Call(onComplete);
                if (m_AutoKill && m_Parent == null) Kill(false);
            }
        }

        /// Kills the tween; with complete, it first jumps to its end (OnComplete runs).
        public void Kill(bool complete = false)
        {
            if (!m_Active) return;
            if (complete) Complete();
            if (!m_Active) return;
            m_Active = false;
            DOTween.Remove(this);
            Call(onKill);
        }

        public void Complete() { Complete(false); }
        public void Complete(bool withCallbacks)
        {
            if (!m_Active || m_Loops < 0 || m_Complete) return;
            m_Elapsed = FullDuration;
            GotoTime(m_Elapsed);
        }
    }

    public class Tweener : Tween
    {
        internal Func<float, int, bool> m_Apply;
        internal Action m_Startup;
        internal Func<float> m_Distance;
        internal bool m_From;

        internal override void Startup()
        {
            if (m_Startup != null) m_Startup();
            if (m_SpeedBased && m_Distance != null)
            {
                float speed = m_Duration;
                float d = m_Distance();
                m_Duration = speed > 0f ? d / speed : 0f;
            }
        }
        internal override void Apply(float t, int loop) { if (m_Apply != null) m_Apply(t, loop); }
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false) { return this; }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }
        readonly List<Item> m_Items = new List<Item>();
        float m_LastStart;

        internal Sequence() { m_Ease = Ease.Linear; }

        void Adopt(Tween t)
        {
            DOTween.Remove(t);
            t.m_Parent = this;
            t.m_Playing = true;
        }
        float End(Tween t) { return t.m_Loops < 0 ? t.m_Delay + t.m_Duration : t.FullDuration; }

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            Adopt(t);
            m_LastStart = m_Duration;
            m_Items.Add(new Item { start = m_Duration, tween = t });
            m_Duration += End(t);
            return this;
        }
        public Sequence Join(Tween t)
        {
            if (t == null) return this;
            Adopt(t);
            m_Items.Add(new Item { start = m_LastStart, tween = t });
            m_Duration = Math.Max(m_Duration, m_LastStart + End(t));
            return this;
        }
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            Adopt(t);
            m_Items.Add(new Item { start = atPosition, tween = t });
            m_Duration = Math.Max(m_Duration, atPosition + End(t));
            return this;
        }
        public Sequence Prepend(Tween t)
        {
            if (t == null) return this;
            float d = End(t);
            foreach (Item i in m_Items) i.start += d;
            Adopt(t);
            m_Items.Insert(0, new Item { start = 0f, tween = t });
            m_Duration += d;
            return this;
        }
        public Sequence AppendInterval(float interval) { m_LastStart = m_Duration; m_Duration += interval; return this; }
        public Sequence PrependInterval(float interval)
        {
            foreach (Item i in m_Items) i.start += interval;
            m_Duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(m_Duration, callback); }
        public Sequence PrependCallback(TweenCallback callback) { return InsertCallback(0f, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            m_Items.Add(new Item { start = atPosition, callback = callback });
            m_Duration = Math.Max(m_Duration, atPosition);
            return this;
        }

        // Nested tweens start up (capture their start values) when the sequence reaches them, as in
        // DOTween; speed-based has no effect inside a sequence.

        internal override void Apply(float t, int loop)
        {
            float time = t * m_Duration;
            foreach (Item i in m_Items.ToArray())
            {
                if (!m_Active) return;
                if (i.callback != null)
                {
                    if (!i.fired && time >= i.start) { i.fired = true; Call(i.callback); }
                    else if (i.fired && time < i.start) i.fired = false;
                    continue;
                }
                Tween tw = i.tween;
                if (TargetGone(tw.target)) continue;
                float local = time - i.start;
                if (local < 0f)
                {
                    if (tw.m_Started && tw.m_Complete) { tw.m_Complete = false; tw.m_CompletedLoops = 0; tw.GotoTime(tw.m_Delay); }
                    continue;
                }
                if (tw.m_Complete && local >= End(tw)) continue;
                if (tw.m_Complete) { tw.m_Complete = false; tw.m_CompletedLoops = 0; }
                tw.GotoTime(Math.Min(local, tw.m_Loops < 0 ? local : End(tw)));
            }
        }

        internal void KillChildren()
        {
            foreach (Item i in m_Items)
                if (i.tween != null) { i.tween.m_Active = false; if (i.tween is Sequence) ((Sequence)i.tween).KillChildren(); }
        }

        internal bool HasTarget(object target)
        {
            foreach (Item i in m_Items)
            {
                if (i.tween == null) continue;
                if (ReferenceEquals(i.tween.target, target)) return true;
                Sequence s = i.tween as Sequence;
                if (s != null && s.HasTarget(target)) return true;
            }
            return false;
        }
    }

    public sealed class TweenParams
    {
        public static readonly TweenParams Params = new TweenParams();
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static bool defaultAutoPlay = true;
        public static float timeScale = 1f;
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour;
        public static bool showUnityEditorReport;
        public static readonly string Version = "1.1.640 (stand-in)";

        static readonly List<Tween> s_Tweens = new List<Tween>();

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new IDOTweenInit();
        }
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
        public static void Clear(bool destroy = false) { KillAll(false); }
        public static void ClearCachedTweens() { }
        public static int Validate() { return 0; }

        internal static void Add(Tween t) { s_Tweens.Add(t); }
        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
            Sequence s = t as Sequence;
            if (s != null && !t.m_Active) s.KillChildren();
        }

        /// Called by the engine once a frame, after the scripts' Update.
        internal static void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || !t.m_Playing) continue;
                if (Tween.TargetGone(t.target)) { t.m_Active = false; s_Tweens.Remove(t); continue; }
                float dt = (t.m_IgnoreTimeScale ? unscaledDeltaTime : deltaTime) * timeScale * t.timeScale;
                t.m_Elapsed += dt;
                try { t.GotoTime(t.m_Elapsed); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.m_Active = false;
                    s_Tweens.Remove(t);
                }
            }
        }

        /// All live tweens (for tests and the host).
        public static int TotalPlayingTweens() { int n = 0; foreach (Tween t in s_Tweens) if (t.m_Active && t.m_Playing) n++; return n; }
        public static List<Tween> PlayingTweens() { return s_Tweens.FindAll(t => t.m_Active && t.m_Playing); }
        public static List<Tween> PausedTweens() { return s_Tweens.FindAll(t => t.m_Active && !t.m_Playing); }

        static List<Tween> ByTarget(object target)
        {
            return s_Tweens.FindAll(t => t.m_Active && (Equals(t.target, target) || ReferenceEquals(t.id, target) || (t.id != null && t.id.Equals(target))));
        }
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            return ByTarget(target).FindAll(t => !playingOnly || t.m_Playing);
        }
        public static List<Tween> TweensById(object id, bool playingOnly = false) { return TweensByTarget(id, playingOnly); }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return ByTarget(targetOrId).Exists(t => !alsoCheckIfIsPlaying || t.m_Playing);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Kill(complete);
            return l.Count;
        }
        public static int KillAll(bool complete = false)
        {
            List<Tween> l = new List<Tween>(s_Tweens);
            foreach (Tween t in l) t.Kill(complete);
            s_Tweens.Clear();
            return l.Count;
        }
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Complete();
            return l.Count;
        }
        public static int CompleteAll(bool withCallbacks = false)
        {
            List<Tween> l = new List<Tween>(s_Tweens);
            foreach (Tween t in l) t.Complete();
            return l.Count;
        }
        public static int Pause(object targetOrId)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Pause();
            return l.Count;
        }
        public static int PauseAll() { foreach (Tween t in s_Tweens) t.m_Playing = false; return s_Tweens.Count; }
        public static int Play(object targetOrId)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Play();
            return l.Count;
        }
        public static int PlayAll() { foreach (Tween t in s_Tweens) t.m_Playing = true; return s_Tweens.Count; }
        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Restart(includeDelay);
            return l.Count;
        }
        public static int TogglePause(object targetOrId)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.m_Playing = !t.m_Playing;
            return l.Count;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static Tweener Make(object target, float duration, Action startup, Func<float, int, bool> apply, Func<float> distance)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.m_Duration = duration;
            t.m_Startup = startup;
            t.m_Apply = apply;
            t.m_Distance = distance;
            Add(t);
            return t;
        }

        internal static Tweener Value<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
                                         Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, float> distance)
        {
            T start = default(T), end = endValue;
            Tweener tw = null;
            tw = Make(target, duration,
                () =>
                {
                    start = getter();
                    if (tw.m_Relative) end = add(start, endValue);
                    if (tw.m_From) { T s = start; start = end; end = s; setter(start); }
                },
                (t, loop) =>
                {
                    T s = start, e = end;
                    if (loop > 0)
                    {
                        T d = add(end, Neg(start, add));
                        for (int i = 0; i < loop; i++) { s = add(s, d); e = add(e, d); }
                    }
                    setter(lerp(s, e, t));
                    return true;
                },
                () => distance(start, end));
            return tw;
        }

        static T Neg<T>(T v, Func<T, T, T> add)
        {
            object o = v;
            if (o is float) return (T)(object)(-(float)o);
            if (o is int) return (T)(object)(-(int)o);
            if (o is Vector2) return (T)(object)(-(Vector2)o);
            if (o is Vector3) return (T)(object)(-(Vector3)o);
            if (o is Color) return (T)(object)(new Color(0, 0, 0, 0) - (Color)o);
            return v;
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Value(null, getter, setter, endValue, duration, Lerp, (a, b) => a + b, (a, b) => Math.Abs(b - a));
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Value(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b, (a, b) => Math.Abs(b - a));
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Value(null, getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b, Vector2.Distance);
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Value(null, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, Vector3.Distance);
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Value(null, getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b, (a, b) => Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a));
        }
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Value(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Lerp, (a, b) => a + b, (a, b) => Math.Abs(b - a));
        }
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }
        public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return ShortcutExtensions.PunchT(null, getter, setter, direction, duration, vibrato, elasticity);
        }
        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool ignoreZAxis = true, bool fadeOut = true)
        {
            return ShortcutExtensions.ShakeT(null, getter, setter, duration, new Vector3(strength, strength, ignoreZAxis ? 0 : strength), vibrato, fadeOut);
        }
    }

    public sealed class IDOTweenInit
    {
        public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
    }

    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        public static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float f = t - 1f; return f * f * f + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float f = t - 1f; return 1f - f * f * f * f; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float f = t - 1f; return 1f - 8f * f * f * f * f; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float f = t - 1f; return f * f * f * f * f + 1f; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float f = t - 1f; return 1f + 16f * f * f * f * f * f; }
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: { float f = t - 1f; return (float)Math.Sqrt(1f - f * f); }
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float f = t - 1f; return f * f * ((overshoot + 1f) * f + overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = overshoot * 1.525f, f = t * 2f;
                    if (f < 1f) return 0.5f * (f * f * ((s + 1f) * f - s));
                    f -= 2f;
                    return 0.5f * (f * f * ((s + 1f) * f + s) + 2f);
                }
                case Ease.InElastic: return Elastic(t, period, true);
                case Ease.OutElastic: return 1f - Elastic(1f - t, period, true);
                case Ease.InOutElastic: return t < 0.5f ? 0.5f * Elastic(2f * t, period, true) : 1f - 0.5f * Elastic(2f - 2f * t, period, true);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
                case Ease.INTERNAL_Zero: return 1f;
                default: return t;
            }
        }

        static float Elastic(float t, float period, bool _)
        {
            if (t == 0f || t == 1f) return t;
            float p = period == 0f ? 0.3f : period;
            float s = p / 4f;
            float f = t - 1f;
            return -((float)Math.Pow(2, 10 * f) * (float)Math.Sin((f - s) * TwoPi / p));
        }

        static float Bounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
