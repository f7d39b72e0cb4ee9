// Stands in for UnityEngine's rendering, camera, audio, animation and particle components: nothing is
// drawn or played, each keeps the values the game sets (for the host to print).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public int eventMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;
        public bool allowHDR;
        public bool allowMSAA = true;
        [NonSerialized] float? m_Aspect;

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
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return s_Cameras.FindAll(c => c.m_EnableCalled && !c.m_Destroyed).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public int scaledPixelWidth { get { return pixelWidth; } }
        public int scaledPixelHeight { get { return pixelHeight; } }
        public float aspect
        {
            get { return m_Aspect ?? (pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f); }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = null; }
        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }

        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : Math.Abs(distance) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float hh = HalfHeight(v.z);
            return new Vector3(p.x + (v.x - 0.5f) * 2f * hh * aspect, p.y + (v.y - 0.5f) * 2f * hh, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            float z = w.z - p.z;
            float hh = HalfHeight(z);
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
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
        public Ray ViewportPointToRay(Vector3 v) { return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward); }
        public void Render() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool receiveShadows;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];

        public Material material
        {
            get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials : new[] { material }; }
            set { sharedMaterials = value ?? new Material[0]; if (sharedMaterials.Length > 0) sharedMaterial = sharedMaterials[0]; }
        }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                Vector3 e = sprite.bounds.size;
                return new Bounds(transform.TransformPoint(sprite.bounds.center), new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), 0));
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public sealed class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        [NonSerialized] readonly Dictionary<int, Vector3> m_Positions = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 p) { m_Positions[index] = p; }
        public Vector3 GetPosition(int index) { Vector3 p; return m_Positions.TryGetValue(index, out p) ? p : Vector3.zero; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f, endWidth = 1f;
        public void Clear() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Bounds bounds;

        public Color32[] colors32
        {
            get { Color32[] r = new Color32[colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = colors[i]; return r; }
            set { colors = new Color[value.Length]; for (int i = 0; i < value.Length; i++) colors[i] = value[i]; }
        }
        public int vertexCount { get { return vertices.Length; } }
        public int subMeshCount { get; set; } = 1;
        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
            normals = new Vector3[0]; tangents = new Vector4[0]; bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back;
        }
        public void RecalculateTangents() { }
        public void MarkDynamic() { }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
        public void SetColors(List<Color> c) { colors = c.ToArray(); }
        public void SetUVs(int channel, List<Vector2> u) { if (channel == 0) uv = u.ToArray(); else uv2 = u.ToArray(); }
        public int[] GetTriangles(int submesh) { return triangles; }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Shaders[name] = s; }
            return s;
        }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = 2000;
        [NonSerialized] readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Default-Material" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name;
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string n, Color c) { m_Props[n] = c; }
        public Color GetColor(string n) { object v; return m_Props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
        public void SetFloat(string n, float f) { m_Props[n] = f; }
        public float GetFloat(string n) { object v; return m_Props.TryGetValue(n, out v) && v is float ? (float)v : 0f; }
        public void SetInt(string n, int i) { m_Props[n] = (float)i; }
        public int GetInt(string n) { return (int)GetFloat(n); }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public Vector4 GetVector(string n) { object v; return m_Props.TryGetValue(n, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; }
        public Texture GetTexture(string n) { object v; return m_Props.TryGetValue(n, out v) ? v as Texture : null; }
        public bool HasProperty(string n) { return m_Props.ContainsKey(n); }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public class Texture : Object
    {
        [NonSerialized] internal int m_Width = 1, m_Height = 1;
        public int width { get { return m_Width; } set { m_Width = value; } }
        public int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        [NonSerialized] Color[] m_Pixels;
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
        Color[] Pixels { get { return m_Pixels ?? (m_Pixels = new Color[Math.Max(1, m_Width * m_Height)]); } }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < m_Width && y < m_Height ? Pixels[y * m_Width + x] : Color.clear; }
        public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return true; }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public sealed class Sprite : Object
    {
        [NonSerialized] Texture2D m_Texture;
        [NonSerialized] Rect m_Rect;
        [NonSerialized] Vector2 m_Pivot;
        [NonSerialized] float m_PixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit;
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

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        public Vector4 border { get { return Vector4.zero; } }
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit);
                Vector2 center = new Vector2((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit);
                return new Bounds(center, size);
            }
        }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material;
        public int fontSize;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float offsetZ;
        public float tabSize = 4f;
        public bool richText = true;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public FontStyle fontStyle;
        public Font font;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float normalizedTime;
        public float weight;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// Legacy Animation: keeps the clip last played (Play/CrossFade) and whether it is playing. A clip
    /// of known length that does not loop stops after its length; an unknown clip plays until Stop.
    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        [NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        [NonSerialized] string m_Current;
        [NonSerialized] double m_StartTime;

        /// The name of the clip last played (null when stopped).
        public string currentClip { get { return isPlaying ? m_Current : null; } }

        public AnimationState this[string name] { get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; } }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public void AddClip(AnimationClip c, string newName) { m_States[newName] = new AnimationState { name = newName, clip = c, wrapMode = c != null ? c.wrapMode : WrapMode.Default }; }
        public void RemoveClip(string name) { m_States.Remove(name); }

        internal override void OnEngineAwake()
        {
            if (playAutomatically && clip != null) Play(clip.name);
        }

        public bool isPlaying
        {
            get
            {
                if (m_Current == null) return false;
                AnimationState s = this[m_Current];
                AnimationClip c = s != null ? s.clip : (clip != null && clip.name == m_Current ? clip : null);
                if (c == null) return true;
                WrapMode w = s != null && s.wrapMode != WrapMode.Default ? s.wrapMode : (c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode);
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                return Time.time - m_StartTime < c.length;
            }
        }
        public bool IsPlaying(string name) { return isPlaying && m_Current == name; }
        public bool Play() { return clip != null ? Play(clip.name) : false; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { m_Current = animation; m_StartTime = Time.time; return true; }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { if (!isPlaying) Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public void Stop() { m_Current = null; }
        public void Stop(string name) { if (m_Current == name) m_Current = null; }
        public void Rewind() { m_StartTime = Time.time; }
        public void Rewind(string name) { if (m_Current == name) m_StartTime = Time.time; }
        public void Sample() { }
        public void Blend(string animation) { }
        public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object { }

    /// Animator: keeps parameters and the state last played.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        [NonSerialized] readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] string m_State;
        public string currentState { get { return m_State; } }
        public void Play(string stateName) { m_State = stateName; }
        public void Play(string stateName, int layer) { m_State = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; }
        public void CrossFade(string stateName, float duration) { m_State = stateName; }
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public void SetBool(string name, bool v) { m_Params[name] = v; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int v) { m_Params[name] = v; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float v) { m_Params[name] = v; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get { return 0f; } }
        public int samples { get { return 0; } }
        public int channels { get { return 1; } }
        public int frequency { get { return 44100; } }
    }

    /// Plays nothing; keeps the clip last played and the one-shots asked for.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float time;
        public int priority = 128;
        [NonSerialized] bool m_Playing;
        [NonSerialized] public AudioClip lastPlayed;

        public bool isPlaying { get { return m_Playing && (loop || clip == null || clip.length > 0f); } }
        internal override void OnEngineEnable() { if (playOnAwake && clip != null) Play(); }
        public void Play() { m_Playing = true; lastPlayed = clip; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { lastPlayed = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastPlayed = c; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    /// Emits nothing visible: alive (IsAlive) while playing within its duration plus particle lifetime,
    /// or for the particle lifetime after Emit.
    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float startDelay;
        public float simulationSpeed = 1f;
        public float emissionRate = 10f;
        public int maxParticles = 1000;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_PlayStart = double.NegativeInfinity;
        [NonSerialized] double m_LastEmit = double.NegativeInfinity;
        [NonSerialized] int m_Emitted;

        public struct MainModule
        {
            internal ParticleSystem m_System;
            public float duration { get { return m_System.duration; } set { m_System.duration = value; } }
            public bool loop { get { return m_System.loop; } set { m_System.loop = value; } }
            public bool playOnAwake { get { return m_System.playOnAwake; } set { m_System.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.startLifetime; } set { m_System.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return m_System.startSpeed; } set { m_System.startSpeed = value.constant; } }
            public MinMaxCurve startSize { get { return m_System.startSize; } set { m_System.startSize = value.constant; } }
            public MinMaxGradient startColor { get { return m_System.startColor; } set { m_System.startColor = value.color; } }
            public float simulationSpeed { get { return m_System.simulationSpeed; } set { m_System.simulationSpeed = value; } }
            public int maxParticles { get { return m_System.maxParticles; } set { m_System.maxParticles = value; } }
        }
        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get { return true; } set { } }
            public MinMaxCurve rateOverTime { get { return m_System.emissionRate; } set { m_System.emissionRate = value.constant; } }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }

        public MainModule main { get { return new MainModule { m_System = this }; } }
        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
        public bool isPlaying { get { return m_Playing && (loop || Time.time - m_PlayStart < duration); } }
        public bool isStopped { get { return !IsAlive(); } }
        public bool isPaused { get { return false; } }
        public bool isEmitting { get { return isPlaying; } }
        public int particleCount { get { return IsAlive() ? Math.Max(m_Emitted, 1) : 0; } }
        public float time { get { return m_Playing ? (float)(Time.time - m_PlayStart) : 0f; } set { } }

        internal override void OnEngineAwake() { if (playOnAwake) Play(); }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_PlayStart = Time.time;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior)
        {
            if (m_Playing && !loop && Time.time - m_PlayStart >= duration) { } else if (m_Playing) m_LastEmit = Time.time;
            m_Playing = false;
            if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) Clear(false);
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false, behavior);
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { m_LastEmit = double.NegativeInfinity; m_Emitted = 0; }
        public void Simulate(float t) { }
        public void Emit(int count) { m_LastEmit = Time.time; m_Emitted += count; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            double now = Time.time;
            bool alive = (m_Playing && (loop || now - m_PlayStart < duration + startLifetime)) || now - m_LastEmit < startLifetime;
            if (!alive && withChildren) foreach (ParticleSystem c in Children()) if (c.IsAlive(false)) return true;
            if (!alive) m_Emitted = 0;
            return alive;
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) yield return p;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    /// Immediate-mode GUI: OnGUI is never raised, so these draw nothing and report no clicks.
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static bool Button(Rect r, string text) { return false; }
        public static bool Button(Rect r, string text, GUIStyle style) { return false; }
        public static void Box(Rect r, string text) { }
        public static string TextField(Rect r, string text) { return text; }
        public static void DrawTexture(Rect r, Texture t) { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params object[] options) { }
        public static bool Button(string text, params object[] options) { return false; }
        public static void BeginHorizontal(params object[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params object[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
    }
}
