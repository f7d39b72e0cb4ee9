// Stands in for DOTween's extension methods: tween settings (SetEase, OnComplete, ...), tween
// control, and the shortcuts on Transform, RectTransform, SpriteRenderer, UI graphics and Material.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.m_Delay = Math.Max(0f, delay); return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.m_Ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null) { t.m_Ease = ease; t.m_Overshoot = overshoot; }
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null) { t.m_Ease = ease; t.m_Overshoot = amplitude; t.m_Period = period; }
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, DOTween.defaultLoopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.m_Loops = loops < 0 ? -1 : Math.Max(1, loops); t.m_LoopType = loopType; }
            return t;
        }
        public static T SetSpeedBased<T>(this T t) where T : Tween { return SetSpeedBased(t, true); }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween { if (t != null) t.m_SpeedBased = isSpeedBased; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t != null) t.m_Relative = isRelative; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween { return SetAutoKill(t, true); }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetRecyclable<T>(this T t) where T : Tween { return t; }
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.m_IgnoreTimeScale = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { return SetUpdate(t, isIndependentUpdate); }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { if (t != null) t.onWaypointChange = action; return t; }
        public static T From<T>(this T t) where T : Tweener { if (t != null) t.m_From = true; return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tweener { if (t != null) { t.m_From = true; t.m_Relative = isRelative; } return t; }
        public static Tweener SetOptions(this Tweener t, bool option) { return t; }
        public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None) { return t; }
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null) { return t; }
        public static Tweener SetLookAt(this Tweener t, Vector3 lookAtPosition, Vector3? forwardDirection = null, Vector3? up = null) { return t; }
        public static Tweener SetLookAt(this Tweener t, Transform lookAtTransform, Vector3? forwardDirection = null, Vector3? up = null) { return t; }

    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.m_Active) { t.m_Playing = false; t.Call(t.onPause); } return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.m_Active) { t.m_Playing = true; t.Call(t.onPlay); } return t; }
        public static void PlayForward(this Tween t) { Play(t); }
        public static void PlayBackwards(this Tween t) { }
        public static void TogglePause(this Tween t) { if (t != null) t.m_Playing = !t.m_Playing; }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.m_Active) return;
            t.m_Complete = false;
            t.m_CompletedLoops = 0;
            t.m_Elapsed = includeDelay ? 0f : t.m_Delay;
            t.m_Playing = true;
            if (t.m_Started) t.GotoTime(Math.Max(t.m_Elapsed, t.m_Delay));
        }
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.m_Active) return;
            Restart(t, includeDelay);
            t.m_Playing = false;
            t.Call(t.onRewind);
        }
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.m_Active) return;
            t.m_Elapsed = to + t.m_Delay;
            t.GotoTime(t.m_Elapsed);
            t.m_Playing = andPlay;
        }
        public static bool IsActive(this Tween t) { return t != null && t.m_Active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.m_Active && t.m_Playing; }
        public static bool IsComplete(this Tween t) { return t != null && t.m_Complete; }
        public static bool IsInitialized(this Tween t) { return t != null && t.m_Started; }
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? (t.m_Loops < 0 ? float.PositiveInfinity : t.m_Duration * t.m_Loops) : t.m_Duration;
        }
        public static float Elapsed(this Tween t, bool includeLoops = true) { return t == null ? 0f : Math.Max(0f, t.m_Elapsed - t.m_Delay); }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            float d = Duration(t, includeLoops);
            return d > 0f && !float.IsInfinity(d) ? Math.Min(1f, Elapsed(t) / d) : 0f;
        }
        public static int CompletedLoops(this Tween t) { return t == null ? 0 : t.m_CompletedLoops; }
        public static float Delay(this Tween t) { return t == null ? 0f : t.m_Delay; }
        public static YieldInstruction WaitForCompletion(this Tween t) { return null; }
        public static CustomYieldInstruction WaitForCompletionRoutine(this Tween t) { return new WaitUntil(() => t == null || !t.m_Active || t.m_Complete); }
        public static CustomYieldInstruction WaitForKill(this Tween t) { return new WaitUntil(() => t == null || !t.m_Active); }
    }

    public static class ShortcutExtensions
    {
        // ---- builders ----

        static Vector3 AddV3(Vector3 a, Vector3 b) { return a + b; }

        internal static Tweener V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d, bool snapping = false)
        {
            DOSetter<Vector3> set = snapping ? (v => s(new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)))) : s;
            return DOTween.Value(target, g, set, end, d, Vector3.LerpUnclamped, AddV3, Vector3.Distance);
        }
        internal static Tweener V2(object target, DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float d, bool snapping = false)
        {
            DOSetter<Vector2> set = snapping ? (v => s(new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)))) : s;
            return DOTween.Value(target, g, set, end, d, Vector2.LerpUnclamped, (a, b) => a + b, Vector2.Distance);
        }
        internal static Tweener F(object target, DOGetter<float> g, DOSetter<float> s, float end, float d, bool snapping = false)
        {
            DOSetter<float> set = snapping ? (v => s(Mathf.Round(v))) : s;
            return DOTween.Value(target, g, set, end, d, DOTween.Lerp, (a, b) => a + b, (a, b) => Math.Abs(b - a));
        }
        internal static Tweener C(object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d)
        {
            return DOTween.Value(target, g, s, end, d, Color.LerpUnclamped, (a, b) => a + b,
                (a, b) => Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a));
        }
        internal static Tweener Alpha(object target, DOGetter<Color> g, DOSetter<Color> s, float end, float d)
        {
            return F(target, () => g().a, a => { Color c = g(); c.a = a; s(c); }, end, d);
        }

        static Tweener Rotate(object target, DOGetter<Quaternion> g, DOSetter<Quaternion> s, Vector3 end, float d, RotateMode mode)
        {
            Quaternion startQ = Quaternion.identity, endQ = Quaternion.identity;
            Vector3 startE = Vector3.zero, endE = end;
            Tweener tw = null;
            tw = DOTween.Make(target, d,
                () =>
                {
                    startQ = g();
                    startE = startQ.eulerAngles;
                    endE = tw.m_Relative ? startE + end : end;
                    endQ = Quaternion.Euler(endE);
                },
                (t, loop) =>
                {
                    switch (mode)
                    {
                        case RotateMode.Fast: s(Quaternion.SlerpUnclamped(startQ, endQ, t)); break;
                        case RotateMode.FastBeyond360: s(Quaternion.Euler(Vector3.LerpUnclamped(startE, endE, t))); break;
                        case RotateMode.WorldAxisAdd: s(Quaternion.Euler(end * t) * startQ); break;
                        default: s(startQ * Quaternion.Euler(end * t)); break;
                    }
                    return true;
                },
                () =>
                {
                    if (mode == RotateMode.Fast) return Quaternion.Angle(startQ, endQ);
                    Vector3 delta = mode == RotateMode.FastBeyond360 ? endE - startE : end;
                    return Math.Max(Math.Abs(delta.x), Math.Max(Math.Abs(delta.y), Math.Abs(delta.z)));
                });
            return tw;
        }

        internal static Tweener PunchT(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 punch, float d, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            int v = Math.Max(1, vibrato);
            Tweener tw = DOTween.Make(target, d, () => start = g(),
                (t, loop) =>
                {
                    if (t >= 1f) { s(start); return true; }
                    float decay = (float)Math.Pow(1f - t, Math.Max(0.1f, elasticity));
                    s(start + punch * ((float)Math.Sin(t * Math.PI * v) * decay));
                    return true;
                }, () => punch.magnitude);
            tw.m_Ease = Ease.Linear;
            return tw;
        }

        internal static Tweener ShakeT(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, float d, Vector3 strength, int vibrato, bool fadeOut)
        {
            Vector3 start = Vector3.zero;
            Tweener tw = DOTween.Make(target, d, () => start = g(),
                (t, loop) =>
                {
                    if (t >= 1f) { s(start); return true; }
                    float k = fadeOut ? 1f - t : 1f;
                    Vector2 r = UnityEngine.Random.insideUnitCircle;
                    s(start + new Vector3(r.x * strength.x, r.y * strength.y, 0f) * k);
                    return true;
                }, () => strength.magnitude);
            tw.m_Ease = Ease.Linear;
            return tw;
        }

        static Tweener Path(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3[] path, float d, PathType type, int resolution)
        {
            List<Vector3> samples = new List<Vector3>();
            List<float> lengths = new List<float>();
            float total = 0f;
            Tweener tw = null;
            tw = DOTween.Make(target, d,
                () =>
                {
                    List<Vector3> pts = new List<Vector3> { g() };
                    pts.AddRange(path);
                    samples.Clear();
                    samples.Add(pts[0]);
                    int res = Math.Max(1, resolution);
                    for (int i = 0; i < pts.Count - 1; i++)
                    {
                        if (type == PathType.Linear) { samples.Add(pts[i + 1]); continue; }
                        Vector3 p0 = pts[Math.Max(0, i - 1)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(pts.Count - 1, i + 2)];
                        for (int k = 1; k <= res; k++) samples.Add(CatmullRom(p0, p1, p2, p3, k / (float)res));
                    }
                    lengths.Clear();
                    lengths.Add(0f);
                    total = 0f;
                    for (int i = 1; i < samples.Count; i++) { total += Vector3.Distance(samples[i - 1], samples[i]); lengths.Add(total); }
                },
                (t, loop) =>
                {
                    if (samples.Count == 0) return true;
                    if (total <= 0f || t >= 1f) { s(t >= 1f ? samples[samples.Count - 1] : samples[0]); return true; }
                    float at = Math.Max(0f, t) * total;
                    int i = lengths.BinarySearch(at);
                    if (i < 0) i = ~i;
                    i = Math.Max(1, Math.Min(samples.Count - 1, i));
                    float seg = lengths[i] - lengths[i - 1];
                    float f = seg > 0f ? (at - lengths[i - 1]) / seg : 1f;
                    s(Vector3.LerpUnclamped(samples[i - 1], samples[i], f));
                    return true;
                },
                () => total);
            return tw;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
        }

        static Tweener Text(object target, DOGetter<string> g, DOSetter<string> s, string end, float d, bool richText, ScrambleMode mode, string chars)
        {
            string start = "";
            end = end ?? "";
            string pool;
            switch (mode)
            {
                case ScrambleMode.Numerals: pool = "0123456789"; break;
                case ScrambleMode.Uppercase: pool = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; break;
                case ScrambleMode.Lowercase: pool = "abcdefghijklmnopqrstuvwxyz"; break;
                case ScrambleMode.Custom: pool = string.IsNullOrEmpty(chars) ? "0123456789" : chars; break;
                default: pool = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789"; break;
            }
            return DOTween.Make(target, d, () => start = g() ?? "",
                (t, loop) =>
                {
                    if (t >= 1f) { s(end); return true; }
                    int n = Math.Max(0, Math.Min(end.Length, (int)Math.Round(end.Length * t)));
                    StringBuilder b = new StringBuilder(end.Substring(0, n));
                    if (mode != ScrambleMode.None)
                        for (int i = n; i < end.Length; i++) b.Append(pool[UnityEngine.Random.Range(0, pool.Length)]);
                    else if (start.Length > n) b.Append(start.Substring(n));
                    s(b.ToString());
                    return true;
                }, () => end.Length);
        }

        // ---- Transform ----

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.position.z, v => { Vector3 p = t.position; p.z = v; t.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.z, v => { Vector3 p = t.localPosition; p.z = v; t.localPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            return DOMove(t, byValue, duration, snapping).SetRelative();
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return DOScale(t, new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.x, v => { Vector3 p = t.localScale; p.x = v; t.localScale = p; }, endValue, duration);
        }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.y, v => { Vector3 p = t.localScale; p.y = v; t.localScale = p; }, endValue, duration);
        }
        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.z, v => { Vector3 p = t.localScale; p.z = v; t.localScale = p; }, endValue, duration);
        }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);
        }
        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            return Rotate(t, () => t.rotation, q => t.rotation = q, endValue.eulerAngles, duration, RotateMode.Fast);
        }
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            return Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue.eulerAngles, duration, RotateMode.Fast);
        }
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return PunchT(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return PunchT(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return PunchT(t, () => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return ShakeT(t, () => t.localPosition, v => t.localPosition = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return ShakeT(t, () => t.localPosition, v => t.localPosition = v, duration, strength, vibrato, fadeOut);
        }
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return ShakeT(t, () => t.localScale, v => t.localScale = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }
        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return ShakeT(t, () => t.localScale, v => t.localScale = v, duration, strength, vibrato, fadeOut);
        }
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return ShakeT(t, () => t.localEulerAngles, v => t.localEulerAngles = v, duration, new Vector3(0, 0, strength), vibrato, fadeOut);
        }
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D,
                                     int resolution = 10, Color? gizmoColor = null)
        {
            return Path(t, () => t.position, v => t.position = v, path, duration, pathType, resolution);
        }
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D,
                                          int resolution = 10, Color? gizmoColor = null)
        {
            return Path(t, () => t.localPosition, v => t.localPosition = v, path, duration, pathType, resolution);
        }
        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            int n = Math.Max(1, numJumps);
            Tweener tw = DOTween.Make(t, duration, () => start = t.position,
                (p, loop) =>
                {
                    Vector3 v = Vector3.LerpUnclamped(start, endValue, p);
                    float f = (p * n) % 1f;
                    v.y += jumpPower * 4f * f * (1f - f);
                    if (p >= 1f) v = endValue;
                    t.position = v;
                    return true;
                }, () => Vector3.Distance(start, endValue));
            tw.m_Ease = Ease.Linear;
            return DOTween.Sequence().Append(tw).SetTarget(t);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), endValue, duration, snapping);
        }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration, snapping);
        }
        public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, endValue, duration, snapping);
        }
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return V2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, snapping);
        }
        public static Tweener DOPunchAnchorPos(this RectTransform t, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return PunchT(t, () => t.anchoredPosition, v => t.anchoredPosition = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return ShakeT(t, () => t.anchoredPosition, v => t.anchoredPosition = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }

        // ---- renderers, UI, material, camera, audio ----

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) { return C(r, () => r.color, c => r.color = c, endValue, duration); }
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) { return Alpha(r, () => r.color, c => r.color = c, endValue, duration); }
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) { return C(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this Graphic g, float endValue, float duration) { return Alpha(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOColor(this Image g, Color endValue, float duration) { return C(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this Image g, float endValue, float duration) { return Alpha(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOColor(this Text g, Color endValue, float duration) { return C(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this Text g, float endValue, float duration) { return Alpha(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFillAmount(this Image g, float endValue, float duration) { return F(g, () => g.fillAmount, v => g.fillAmount = v, endValue, duration); }
        public static Tweener DOText(this Text t, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return Text(t, () => t.text, v => t.text = v, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);
        }
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) { return F(g, () => g.alpha, v => g.alpha = v, endValue, duration); }
        public static Tweener DOValue(this Slider s, float endValue, float duration, bool snapping = false) { return F(s, () => s.value, v => s.value = v, endValue, duration, snapping); }
        public static Tweener DONormalizedPos(this ScrollRect s, Vector2 endValue, float duration, bool snapping = false)
        {
            return V2(s, () => s.normalizedPosition, v => s.normalizedPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
        {
            return F(s, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
        {
            return F(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOColor(this Material m, Color endValue, float duration) { return C(m, () => m.color, c => m.color = c, endValue, duration); }
        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        {
            return C(m, () => m.GetColor(property), c => m.SetColor(property, c), endValue, duration);
        }
        public static Tweener DOFade(this Material m, float endValue, float duration) { return Alpha(m, () => m.color, c => m.color = c, endValue, duration); }
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        {
            return F(m, () => m.GetFloat(property), v => m.SetFloat(property, v), endValue, duration);
        }
        public static Tweener DOColor(this TextMesh t, Color endValue, float duration) { return C(t, () => t.color, c => t.color = c, endValue, duration); }
        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration) { return F(c, () => c.orthographicSize, v => c.orthographicSize = v, endValue, duration); }
        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Transform t = c.transform;
            return ShakeT(c, () => t.localPosition, v => t.localPosition = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }
        public static Tweener DOFade(this AudioSource a, float endValue, float duration) { return F(a, () => a.volume, v => a.volume = v, endValue, duration); }
        public static Tweener DOPitch(this AudioSource a, float endValue, float duration) { return F(a, () => a.pitch, v => a.pitch = v, endValue, duration); }

        // ---- control by target ----

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target); }
        public static int DOComplete(this Material target, bool withCallbacks = false) { return DOTween.Complete(target); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPause(this Material target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
        public static int DOPlay(this Material target) { return DOTween.Play(target); }
        public static int DORestart(this Component target, bool includeDelay = true) { return DOTween.Restart(target, includeDelay); }
        public static int DOTogglePause(this Component target) { return DOTween.TogglePause(target); }
        public static int DORewind(this Component target, bool includeDelay = true)
        {
            List<Tween> l = DOTween.TweensByTarget(target);
            foreach (Tween t in l) t.Rewind(includeDelay);
            return l.Count;
        }
    }
}
