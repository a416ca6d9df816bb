// Stand-in for Unity's rendering, physics and platform types (UnityEngine, UnityEngine.Rendering, UnityEngine.Sprites): no-ops that keep the last values given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public static Camera main => EngineHost.SceneObjects(true).Where(g => g.tag == "MainCamera").SelectMany(g => g.m_Components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelWidth / (float)pixelHeight;
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; orthographic = other.orthographic;
            orthographicSize = other.orthographicSize; backgroundColor = other.backgroundColor; clearFlags = other.clearFlags;
            cullingMask = other.cullingMask; targetTexture = other.targetTexture;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation; gameObject.layer = other.gameObject.layer;
        }
        Vector3 Local(Vector3 screen, float z)
        {
            float nx = screen.x / pixelWidth * 2f - 1f, ny = screen.y / pixelHeight * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
            float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * th * aspect * z, ny * th * z, z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var t = transform;
            var o = t.position + t.rotation * Local(position, nearClipPlane);
            return new Ray(o, orthographic ? t.forward : t.rotation * Local(position, 1f));
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position, position.z);
    }

    public partial class Renderer : Component
    {
        Material m_Material;
        public Material sharedMaterial { get; set; }
        public Material material
        {
            // A new material is created even when sharedMaterial is null, with a null shader and
            // an empty name.
            get { if (m_Material == null) m_Material = sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); return m_Material; }
            set { m_Material = sharedMaterial = value; }
        }
        public int sortingOrder { get; set; }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }
    public partial class ParticleSystem : Component { }
    public partial class Collider : Component { }

    public partial class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
        /// <summary>
        /// Any name gives a shader here, created on first request and cached, unlike Unity, which
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { m_Name = name }; return s; }
        public static void SetGlobalTexture(string name, Texture value) => s_Globals[name] = value;
        public static Texture GetGlobalTexture(string name) => s_Globals.TryGetValue(name, out var v) ? v as Texture : null;
    }

    public partial class Material : Object
    {
        internal readonly Dictionary<string, object> m_Props;
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; m_Props = new Dictionary<string, object>(); m_Name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); m_Name = source.m_Name; }
        T Get<T>(string key) => m_Props.TryGetValue(key, out var v) && v is T t ? t : default;
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => Get<Color>(name);
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public Vector4 GetVector(string name) => Get<Vector4>(name);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name);
        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "#offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get<Vector2>(name + "#offset");
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    }

    public partial class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public partial class Texture2D : Texture
    {
        Color32[] m_Pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { m_Width = width; m_Height = height; format = textureFormat; }
        static Texture2D s_White;
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null) { s_White = new Texture2D(4, 4) { m_Name = "UnityWhite" }; s_White.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray()); }
                return s_White;
            }
        }
        /// <summary>
        /// Only keeps a copy of the array for GetPixels32; nothing is uploaded, since Apply does
        /// nothing here, unlike Unity, which sends the pixels to the GPU on Apply.
        /// </summary>
        public void SetPixels32(Color32[] colors) => m_Pixels = (Color32[])colors.Clone();
        public void SetPixels32(Color32[] colors, int miplevel) => SetPixels32(colors);
        /// <summary>
        /// With no pixels set, including after LoadImage, this gives an all-zero array of width
        /// times height.
        /// </summary>
        public Color32[] GetPixels32() => m_Pixels != null ? (Color32[])m_Pixels.Clone() : new Color32[m_Width * m_Height];
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// Only the PNG signature and the width and height fields of its header are read, and no
        /// pixels are decoded, unlike Unity, which decodes PNG and JPG data. Any other data fails,
        /// leaving an 8x8 size.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var sig = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(sig)) { m_Width = m_Height = 8; return false; }
            m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            m_Pixels = null;
            return true;
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, unlike Unity, which
        /// pools temporary render textures for reuse.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public partial class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];
        Color[] m_Colors = new Color[0];
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = (Vector2[])value.Clone(); }
        public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])value.Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout) { m_Vertices = new Vector3[0]; m_Uv = new Vector2[0]; m_Triangles = new int[0]; m_Colors = new Color[0]; }
        public void RecalculateBounds() { }
    }

    public partial class Sprite : Object
    {
        public Rect rect { get; set; }
        public Rect textureRect => rect;
        public Vector4 border { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;
        public Texture2D texture { get; set; }
        /// <summary>
        /// The pivot argument is ignored and not stored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, m_Name = texture != null ? texture.name : "" };
    }

    public static partial class Graphics
    {
        // Every call as { "Method", args... }, for tests to read.
        public static readonly List<object[]> Recorded = new List<object[]>();
        /// <summary>
        /// The Blit overloads only record the call and leave RenderTexture.active unchanged, unlike
        /// Unity, where Blit draws and makes dest the active render target.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) => Recorded.Add(new object[] { "Blit", source, dest });
        public static void Blit(Texture source, RenderTexture dest, Material mat) => Recorded.Add(new object[] { "Blit", source, dest, mat });
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) => Recorded.Add(new object[] { "Blit", source, dest, mat, pass });
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) => Recorded.Add(new object[] { "DrawMesh", mesh, matrix, material, layer });
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) => Recorded.Add(new object[] { "DrawMesh", mesh, matrix, material, layer, camera });
        public static void ExecuteCommandBuffer(CommandBuffer buffer) => Recorded.Add(new object[] { "ExecuteCommandBuffer", buffer });
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; Recorded.Add(new object[] { "SetRenderTarget", rt }); }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static partial class GUI
    {
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
    [Serializable]
    public partial class GUIStyle
    {
        public int fontSize;
        /// <summary>
        /// The width argument is ignored, so text is measured without wrapping.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) => TextLayout.Measure(content.text, fontSize > 0 ? fontSize : 13, 1f, 0f, false).y;
    }
    public partial class GUIContent { public string text = ""; public GUIContent() { } public GUIContent(string text) { this.text = text; } }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public partial struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing, scaleFactor;
        public bool richText;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
    }
    public partial class TextGenerator
    {
        static float Scale(TextGenerationSettings s) => s.scaleFactor > 0 ? s.scaleFactor : 1f;
        static float WrapWidth(TextGenerationSettings s) => s.horizontalOverflow == HorizontalWrapMode.Wrap ? s.generationExtents.x : 0f;
        public float GetPreferredHeight(string str, TextGenerationSettings s) => TextLayout.Measure(str, s.fontSize, s.lineSpacing, WrapWidth(s), s.richText).y * Scale(s);
        public float GetPreferredWidth(string str, TextGenerationSettings s) => TextLayout.Measure(str, s.fontSize, s.lineSpacing, 0f, s.richText).x * Scale(s);
    }

    // Rough text layout shared by Text, TextGenerator and GUIStyle: ASCII glyphs are half an em wide, others one em; a line is 1.15 em.
    internal static partial class TextLayout
    {
        static readonly Regex s_Tag = new Regex("<[^<>]+>");
        internal static float CharWidth(char c, int fontSize) => c < 128 ? fontSize * 0.5f : fontSize;
        internal static float LineHeight(int fontSize, float lineSpacing) => fontSize * 1.15f * (lineSpacing == 0 ? 1f : lineSpacing);
        internal static bool[] TagMask(string text, bool rich)
        {
            var mask = new bool[text.Length];
            if (rich) foreach (Match m in s_Tag.Matches(text)) for (int i = m.Index; i < m.Index + m.Length; i++) mask[i] = true;
            return mask;
        }
        internal static Vector2 Measure(string text, int fontSize, float lineSpacing, float width, bool rich)
        {
            text = text ?? "";
            var tag = TagMask(text, rich);
            float lineW = 0, maxW = 0; int lines = 1;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n') { lines++; lineW = 0; continue; }
                if (tag[i]) continue;
                float w = CharWidth(text[i], fontSize);
                if (width > 0 && lineW > 0 && lineW + w > width) { lines++; lineW = 0; }
                lineW += w; maxW = Math.Max(maxW, lineW);
            }
            return new Vector2(maxW, lines * LineHeight(fontSize, lineSpacing));
        }
    }

    public partial class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        static void Log(string methodName, object[] args) => EngineHost.JavaCalls.Add(methodName + "(" + string.Join(",", args ?? new object[0]) + ")");
        /// <summary>
        /// No Java code runs here: each call is logged to EngineHost.JavaCalls. OpenAlbum and
        /// TakePhoto also queue a next-frame OnGetPhotoData message to the Messager object when
        /// EngineHost.Photo is set.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
            var photo = EngineHost.Photo;
            if ((methodName == "OpenAlbum" || methodName == "TakePhoto") && photo != null)
                EngineHost.s_NextFrame.Add(() => { var m = GameObject.Find("Messager"); if (m != null) m.SendMessage("OnGetPhotoData", photo); });
        }
        /// <summary>
        /// Only logs the call and returns the default of T.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default; }
        /// <summary>
        /// Asking for an AndroidJavaObject gives a new object named after the field, and any other
        /// type gives its default, unlike Unity, which reads the static Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void Dispose() { }
    }
    public partial class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.Rendering
{
    public partial class CommandBuffer : IDisposable
    {
        // Every command as { "Method", args... }, for tests to read.
        public readonly List<object[]> Recorded = new List<object[]>();
        public string name { get; set; }
        public void Clear() => Recorded.Clear();
        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) => Recorded.Add(new object[] { "ClearRenderTarget", clearDepth, clearColor, backgroundColor });
        public void DrawRenderer(Renderer renderer, Material material) => Recorded.Add(new object[] { "DrawRenderer", renderer, material });
        public void Dispose() { }
    }
}

namespace UnityEngine.Sprites
{
    public static partial class DataUtility
    {
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var t = sprite.texture; if (t == null) return Vector4.zero;
            var r = sprite.textureRect;
            return new Vector4(r.x / t.width, r.y / t.height, r.xMax / t.width, r.yMax / t.height);
        }
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            var t = sprite.texture; if (t == null) return Vector4.zero;
            var r = sprite.textureRect; var b = sprite.border;
            return new Vector4((r.x + b.x) / t.width, (r.y + b.y) / t.height, (r.xMax - b.z) / t.width, (r.yMax - b.w) / t.height);
        }
        // Whole-rect sprites only: the texture rect is the sprite rect, so there is no padding.
        public static Vector4 GetPadding(Sprite sprite)
        {
            Rect r = sprite.rect, tr = sprite.textureRect;
            return new Vector4(tr.x - r.x, tr.y - r.y, r.xMax - tr.xMax, r.yMax - tr.yMax);
        }
    }
}
