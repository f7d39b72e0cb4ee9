// Stands in for UnityEngine's rendering, camera, audio, animation and particle components: nothing is
// drawn or played, each keeps the values the game sets (for the host to print).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();

        public float orthographicSize = 5f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);

        internal override void OnEngineEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        internal override void OnEngineDisable() { s_Cameras.Remove(this); }
        internal override void OnDetached() { s_Cameras.Remove(this); }

        /// Engine.MainCamera if the host set one, else the first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                Camera m = Engine.MainCamera;
                if (m != null && m.m_EnableCalled) return m;
                foreach (Camera c in s_Cameras)
                    if (c.m_EnableCalled && !c.m_Destroyed && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }
        public float aspect
        {
            get { return pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f; }
        }

        /// <summary>
        /// Every camera is treated as orthographic and unrotated here, unlike Unity, which uses the
        /// camera's projection and rotation. Viewport (0.5, 0.5) lands on the camera position; with
        /// orthographicSize 5 and aspect 2, viewport x = 1 gives p.x + (1 - 0.5) * 2 * 5 * 2 = p.x
        /// + 10.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float hh = orthographicSize;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * hh * aspect, p.y + (v.y - 0.5f) * 2f * hh, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            float z = w.z - p.z;
            float hh = orthographicSize;
            if (hh == 0f) hh = 1e-6f;
            return new Vector3((w.x - p.x) / (2f * hh * aspect) + 0.5f, (w.y - p.y) / (2f * hh) + 0.5f, z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            // Returns the shared material itself, so a change shows on every renderer that shares
            // it. Unity's Renderer.material instead gives this renderer its own copy.
            get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); }
            set { sharedMaterial = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            // Hands back the shared mesh itself, creating an empty one when there is none. Unity's
            // MeshFilter.mesh instead gives this filter its own copy.
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0];
        }
        /// Nothing reads the bounds here; there is nothing to compute.
        public void RecalculateBounds() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader, made and cached on the first call. Unity's Shader.Find
            // returns null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader == null ? "Default-Material" : shader.name; }
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        [NonSerialized] Rect m_Rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.m_Rect = rect;
            s.name = texture != null ? texture.name : "Sprite";
            return s;
        }

        /// The sprite of a blank placeholder image: 100 x 100 pixels, pivot in the centre.
        internal static Sprite Placeholder(string name)
        {
            Texture2D t = new Texture2D(100, 100);
            t.name = name;
            Sprite s = Create(t, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public Rect rect { get { return m_Rect; } }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }

    public sealed class AnimationState
    {
    }

    /// Legacy Animation: plays nothing (nothing here reads what plays).
    public sealed class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Always reports success, even for an animation name that does not exist, unlike Unity,
        /// which returns false when the clip is missing.
        /// </summary>
        public bool Play(string animation) { return true; }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { }
        public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
    }

    public sealed class AudioClip : Object
    {
    }

    /// Plays nothing.
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip c) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    /// Emits nothing visible: alive (IsAlive) while playing within its duration plus particle lifetime,
    /// or for the particle lifetime after Emit.
    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startLifetime = 5f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_PlayStart = double.NegativeInfinity;
        [NonSerialized] double m_LastEmit = double.NegativeInfinity;

        internal override void OnEngineAwake() { if (playOnAwake) Play(); }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_PlayStart = Time.time;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        /// <summary>
        /// The count is ignored: any call, even Emit(0), keeps IsAlive true for startLifetime from
        /// now. Unity emits exactly count particles.
        /// </summary>
        public void Emit(int count) { m_LastEmit = Time.time; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            double now = Time.time;
            bool alive = (m_Playing && (loop || now - m_PlayStart < duration + startLifetime)) || now - m_LastEmit < startLifetime;
            if (!alive && withChildren) foreach (ParticleSystem c in Children()) if (c.IsAlive(false)) return true;
            return alive;
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) yield return p;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
