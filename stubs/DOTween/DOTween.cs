// Stands in for DOTween (DG.Tweening): tweens and sequences that move values frame by frame on the
// engine's update, with delays, loops, eases, speed-based durations and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only some of DOTween's eases are declared here, each with the numeric value DOTween gives
    /// it. DOTween's other eases cannot be chosen in this stub.
    /// </summary>
    public enum Ease
    {
        Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, OutQuad = 6,
        OutCubic = 9, InOutCubic = 10,
        OutCirc = 21, InBack = 26, OutBack = 27
    }
    public enum LoopType { Restart = 0, Yoyo = 1 }
    public enum PathType { Linear = 0, CatmullRom = 1 }
    public enum PathMode { Full3D = 1, Sidescroller2D = 3 }
    public enum RotateMode { Fast = 0, FastBeyond360 = 1 }
    public enum ScrambleMode { None = 0, Numerals = 4 }

    public abstract class Tween
    {
        public object target;
        public TweenCallback onComplete;

        internal float m_Delay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease = Ease.OutQuad;
        internal float m_Overshoot = 1.70158f;
        internal bool m_SpeedBased;
        internal TweenCallback m_OnStart;
        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_Complete;
        internal float m_Elapsed;
        internal Sequence m_Parent;
        internal bool m_StartupDone;

        internal float FullDuration { get { return m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * m_Loops; } }

        internal virtual void Startup() { }
        internal abstract void Apply(float t);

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
            float afterDelay = Math.Max(0f, t - m_Delay);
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
                loop = (int)Math.Floor(afterDelay / m_Duration);
                if (m_Loops >= 0 && loop >= m_Loops)
                {
                    loop = m_Loops - 1;
                    complete = true;
                    local = 1f;
                }
                else local = (afterDelay - loop * m_Duration) / m_Duration;
            }
            bool backwards = m_LoopType == LoopType.Yoyo && (loop % 2) == 1;
            float p = backwards ? 1f - local : local;
            Apply(EaseManager.Evaluate(m_Ease, p, m_Overshoot));
            if (complete && !m_Complete && m_Active)
            {
                m_Complete = true;
                Call(onComplete);
                if (m_Parent == null) Kill(false);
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
        }

        public void Complete() { Complete(false); }
        /// <summary>
        /// withCallbacks is ignored in this stub. In DOTween it only concerns a sequence's internal
        /// callbacks, and OnComplete fires either way.
        /// </summary>
        public void Complete(bool withCallbacks)
        {
            if (!m_Active || m_Loops < 0 || m_Complete) return;
            m_Elapsed = FullDuration;
            GotoTime(m_Elapsed);
        }
    }

    public class Tweener : Tween
    {
        internal Func<float, bool> m_Apply;
        internal Action m_Startup;
        internal Func<float> m_Distance;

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
        internal override void Apply(float t) { if (m_Apply != null) m_Apply(t); }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
        }
        readonly List<Item> m_Items = new List<Item>();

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
            m_Items.Add(new Item { start = m_Duration, tween = t });
            m_Duration += End(t);
            return this;
        }

        // Nested tweens start up (capture their start values) when the sequence reaches them, as in
        // DOTween; speed-based has no effect inside a sequence.

        internal override void Apply(float t)
        {
            float time = t * m_Duration;
            foreach (Item item in m_Items.ToArray())
            {
                if (!m_Active) return;
                Tween tw = item.tween;
                if (TargetGone(tw.target)) continue;
                float local = time - item.start;
                if (local < 0f)
                {
                    if (tw.m_Started && tw.m_Complete) { tw.m_Complete = false; tw.GotoTime(tw.m_Delay); }
                    continue;
                }
                if (tw.m_Complete && local >= End(tw)) continue;
                if (tw.m_Complete) tw.m_Complete = false;
                tw.GotoTime(Math.Min(local, tw.m_Loops < 0 ? local : End(tw)));
            }
        }

        internal void KillChildren()
        {
            foreach (Item item in m_Items)
                { item.tween.m_Active = false; if (item.tween is Sequence) ((Sequence)item.tween).KillChildren(); }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static void Add(Tween t) { s_Tweens.Add(t); }
        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
            Sequence s = t as Sequence;
            if (s != null && !t.m_Active) s.KillChildren();
        }

        /// Called by the engine once a frame, after the scripts' Update.
        internal static void EngineUpdate(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || !t.m_Playing) continue;
                if (Tween.TargetGone(t.target)) { t.m_Active = false; s_Tweens.Remove(t); continue; }
                t.m_Elapsed += deltaTime;
                try { t.GotoTime(t.m_Elapsed); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.m_Active = false;
                    s_Tweens.Remove(t);
                }
            }
        }

        static List<Tween> ByTarget(object target)
        {
            return s_Tweens.FindAll(t => t.m_Active && Equals(t.target, target));
        }

        /// <summary>
        /// This stub matches tweens only by target, using Equals. DOTween's Kill also matches
        /// tweens whose id equals the argument.
        /// </summary>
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
        public static int Pause(object targetOrId)
        {
            List<Tween> l = ByTarget(targetOrId);
            foreach (Tween t in l) t.Pause();
            return l.Count;
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static Tweener Make(object target, float duration, Action startup, Func<float, bool> apply, Func<float> distance)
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
                                         Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            T start = default(T), end = endValue;
            return Make(target, duration,
                () => start = getter(),
                t =>
                {
                    setter(lerp(start, end, t));
                    return true;
                },
                () => distance(start, end));
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Value(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Lerp, (a, b) => Math.Abs(b - a));
        }
    }

    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI / 2);

        public static float Evaluate(Ease ease, float t, float overshoot)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutCubic: { float f = t - 1f; return f * f * f + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.OutCirc: { float f = t - 1f; return (float)Math.Sqrt(1f - f * f); }
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float f = t - 1f; return f * f * ((overshoot + 1f) * f + overshoot) + 1f; }
                default: return t;
            }
        }
    }
}
