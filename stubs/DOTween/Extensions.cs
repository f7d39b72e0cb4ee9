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
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) { t.m_Loops = loops < 0 ? -1 : Math.Max(1, loops); t.m_LoopType = loopType; }
            return t;
        }
        public static T SetSpeedBased<T>(this T t) where T : Tween { return SetSpeedBased(t, true); }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween { if (t != null) t.m_SpeedBased = isSpeedBased; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.m_OnStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.m_Active) t.m_Playing = false; return t; }
    }

    public static class ShortcutExtensions
    {
        // ---- builders ----

        internal static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, bool snapping = false)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)))) : setter;
            return DOTween.Value(target, getter, set, end, duration, Vector3.LerpUnclamped, Vector3.Distance);
        }
        internal static Tweener Vector2Tween(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 end, float duration, bool snapping = false)
        {
            DOSetter<Vector2> set = snapping ? (v => setter(new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)))) : setter;
            return DOTween.Value(target, getter, set, end, duration, Vector2.LerpUnclamped, Vector2.Distance);
        }
        internal static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration, bool snapping = false)
        {
            DOSetter<float> set = snapping ? (v => setter(Mathf.Round(v))) : setter;
            return DOTween.Value(target, getter, set, end, duration, DOTween.Lerp, (a, b) => Math.Abs(b - a));
        }
        internal static Tweener ColorTween(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
        {
            return DOTween.Value(target, getter, setter, end, duration, Color.LerpUnclamped,
                (a, b) => Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a));
        }
        internal static Tweener AlphaTween(object target, DOGetter<Color> getter, DOSetter<Color> setter, float end, float duration)
        {
            return FloatTween(target, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, end, duration);
        }

        static Tweener Rotate(object target, DOGetter<Quaternion> g, DOSetter<Quaternion> s, Vector3 end, float d, RotateMode mode)
        {
            Quaternion startQ = Quaternion.identity, endQ = Quaternion.identity;
            Vector3 startE = Vector3.zero, endE = end;
            return DOTween.Make(target, d,
                () =>
                {
                    startQ = g();
                    startE = startQ.eulerAngles;
                    endQ = Quaternion.Euler(endE);
                },
                t =>
                {
                    // Only Fast and FastBeyond360 move anything in this stub; any other RotateMode
                    // leaves the rotation untouched on every update. DOTween also tweens its
                    // additive axis modes.
                    switch (mode)
                    {
                        case RotateMode.Fast: s(Quaternion.SlerpUnclamped(startQ, endQ, t)); break;
                        case RotateMode.FastBeyond360: s(Quaternion.Euler(Vector3.LerpUnclamped(startE, endE, t))); break;
                    }
                    return true;
                },
                () =>
                {
                    if (mode == RotateMode.Fast) return Quaternion.Angle(startQ, endQ);
                    Vector3 delta = endE - startE;
                    return Math.Max(Math.Abs(delta.x), Math.Max(Math.Abs(delta.y), Math.Abs(delta.z)));
                });
        }

        /// <summary>
        /// The offset is punch × sin(t·π·vibrato) × (1 − t)^elasticity, and it returns to the start
        /// at t = 1. So elasticity here only sets the exponent of the decay, with a floor of 0.1.
        /// In DOTween, elasticity instead scales how far the punch swings back past the start.
        /// </summary>
        internal static Tweener PunchTween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            int v = Math.Max(1, vibrato);
            Tweener tw = DOTween.Make(target, duration, () => start = getter(),
                t =>
                {
                    if (t >= 1f) { setter(start); return true; }
                    float decay = (float)Math.Pow(1f - t, Math.Max(0.1f, elasticity));
                    setter(start + punch * ((float)Math.Sin(t * Math.PI * v) * decay));
                    return true;
                }, () => punch.magnitude);
            tw.m_Ease = Ease.Linear;
            return tw;
        }

        /// <summary>
        /// A fresh random offset in the XY plane is drawn on every update, and vibrato is never
        /// used. DOTween uses vibrato for the number of shakes, so here the shake rate follows the
        /// frame rate instead.
        /// </summary>
        internal static Tweener ShakeTween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            Vector3 start = Vector3.zero;
            Tweener tw = DOTween.Make(target, duration, () => start = getter(),
                t =>
                {
                    if (t >= 1f) { setter(start); return true; }
                    float k = fadeOut ? 1f - t : 1f;
                    Vector2 r = UnityEngine.Random.insideUnitCircle;
                    setter(start + new Vector3(r.x * strength.x, r.y * strength.y, 0f) * k);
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
            return DOTween.Make(target, d,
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
                t =>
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
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
        }

        /// <summary>
        /// The richText and chars arguments are never read. Every mode except None and Numerals
        /// draws from the same letters-and-digits pool. DOTween honours rich-text tags and draws
        /// Custom scrambles from the given chars.
        /// </summary>
        static Tweener Text(object target, DOGetter<string> g, DOSetter<string> s, string end, float d, bool richText, ScrambleMode mode, string chars)
        {
            string start = "";
            end = end ?? "";
            string pool;
            switch (mode)
            {
                case ScrambleMode.Numerals: pool = "0123456789"; break;
                default: pool = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789"; break;
            }
            return DOTween.Make(target, d, () => start = g() ?? "",
                t =>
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
            return Vector3Tween(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, snapping);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration, snapping);
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vector3Tween(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return DOScale(t, new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);
        }
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return PunchTween(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity);
        }
        /// <summary>
        /// The randomness and snapping arguments are ignored in this stub, and so is vibrato,
        /// inside ShakeTween. DOTween uses randomness to vary each shake's direction and snapping
        /// to round the positions to whole values.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return ShakeTween(t, () => t.localPosition, v => t.localPosition = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }
        /// <summary>
        /// The randomness argument is ignored here, along with vibrato, as in DOShakePosition. Only
        /// x and y are shaken, since the z strength passed is 0.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return ShakeTween(t, () => t.localScale, v => t.localScale = v, duration, new Vector3(strength, strength, 0), vibrato, fadeOut);
        }
        /// <summary>
        /// The pathMode and gizmoColor arguments are ignored. The path is sampled once when the
        /// tween starts, from the current position through each point. The object is never turned
        /// along the path, while DOTween can orient it according to pathMode.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D,
                                     int resolution = 10, Color? gizmoColor = null)
        {
            return Path(t, () => t.position, v => t.position = v, path, duration, pathType, resolution);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return Vector2Tween(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);
        }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration, snapping);
        }

        // ---- renderers, UI, material, camera, audio ----

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) { return ColorTween(r, () => r.color, c => r.color = c, endValue, duration); }
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) { return AlphaTween(r, () => r.color, c => r.color = c, endValue, duration); }
        public static Tweener DOColor(this Image g, Color endValue, float duration) { return ColorTween(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this Image g, float endValue, float duration) { return AlphaTween(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOColor(this Text g, Color endValue, float duration) { return ColorTween(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOFade(this Text g, float endValue, float duration) { return AlphaTween(g, () => g.color, c => g.color = c, endValue, duration); }
        public static Tweener DOText(this Text t, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return Text(t, () => t.text, v => t.text = v, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);
        }

        // ---- control by target ----

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
    }
}
