// Part of the Unity stand-in: rendering types (Camera, Renderer, Material, Shader, textures, Mesh, particles, Gizmos). They keep their state and draw nothing;
// textures keep real pixels, and decode and encode PNG and JPEG through SkiaSharp.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace UnityEngine
{

    /// <summary>
    /// Camera, renderer, material, shader, texture, particle and gizmo types keep the values they
    /// are given but draw nothing. Only textures do real work: they hold pixels and read and write
    /// PNG and JPEG through SkiaSharp. A render texture holds a single colour, which its camera's
    /// Render call sets and ReadPixels copies out.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        float m_Aspect = -1f;
        public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; } set { m_Aspect = value; } }
        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
        // draws nothing: its target texture holds a plain picture of its background colour
        public void Render() { if (targetTexture != null) targetTexture.m_Color = backgroundColor; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras { get { return Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled); } }
        public static int allCamerasCount { get { return allCameras.Length; } }
        public static int GetAllCameras(Camera[] cameras) { Camera[] a = allCameras; int n = Math.Min(a.Length, cameras.Length); Array.Copy(a, cameras, n); return n; }

        // An orthographic view along the camera's forward axis: viewport (0,0)-(1,1) spans 2*orthographicSize high.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize * 2f;
            return new Vector3(l.x / (h * aspect) + 0.5f, l.y / h + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize * 2f;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * h * aspect, (v.y - 0.5f) * h, v.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        Material[] m_Materials = new Material[0];
        bool m_OwnMaterials;
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; m_OwnMaterials = false; } }
        // the first read gives this renderer its own copies of the shared materials
        public Material[] materials
        {
            get
            {
                if (!m_OwnMaterials) { m_Materials = Array.ConvertAll(m_Materials, m => (object)m == null ? null : new Material(m)); m_OwnMaterials = true; }
                return m_Materials;
            }
            set { sharedMaterials = value; m_OwnMaterials = true; }
        }
        public Material material { get { Material[] a = materials; return a.Length > 0 ? a[0] : null; } set { materials = new[] { value }; } }
        /// <summary>
        /// Always a zero-size box at the transform's position, where Unity's renderer bounds
        /// enclose the drawn geometry in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; colors32 = new Color32[0]; triangles = new int[0]; }
        public void MarkDynamic() { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly List<string> s_Properties = new List<string>();
        Shader() { }
        /// <summary>
        /// Any name gives a shader, created on the first request and reused after that, where Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
        public static int PropertyToID(string name) { lock (s_Properties) { int i = s_Properties.IndexOf(name); if (i < 0) { s_Properties.Add(name); i = s_Properties.Count - 1; } return i; } }
        internal static string PropertyName(int id) { lock (s_Properties) return id >= 0 && id < s_Properties.Count ? s_Properties[id] : "#" + id; }
        /// <summary>
        /// Global values are not stored in this stub, unlike Unity, which keeps them for shaders to
        /// read.
        /// </summary>
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { }
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; renderQueue = source.renderQueue; name = source.name; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public string[] shaderKeywords { get; set; } = new string[0];
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>
        /// True only for properties already set on this material or copied into it, where Unity
        /// answers from the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
        public bool HasProperty(int nameID) { return HasProperty(Shader.PropertyName(nameID)); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.PropertyName(nameID), value); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return m_Props.TryGetValue(name, out object v) ? v as Texture : null; }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> kv in mat.m_Props) m_Props[kv.Key] = kv.Value; shaderKeywords = (string[])mat.shaderKeywords.Clone(); }
        public void EnableKeyword(string keyword) { if (Array.IndexOf(shaderKeywords, keyword) < 0) shaderKeywords = new List<string>(shaderKeywords) { keyword }.ToArray(); }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Keeps its size and its pixels, rows from the bottom up as Unity's; PNG and JPEG are decoded and encoded by SkiaSharp.
    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap argument is ignored, and the texture keeps a single level.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        Color[] Pixels { get { if (m_Pixels == null || m_Pixels.Length != width * height) m_Pixels = new Color[Math.Max(0, width * height)]; return m_Pixels; } }
        /// <summary>
        /// Coordinates outside the texture always clamp to the edge here, where Unity follows the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return width == 0 || height == 0 ? Color.clear : Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
        // u, v from 0 to 1 across the texture; between pixel centres the four nearest blend, at the edges the edge pixels hold
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), x - x0), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), x - x0), y - y0);
        }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        /// <summary>
        /// The mip level is ignored, so every level gives the full-size pixels, where Unity returns
        /// the smaller level.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int w, int h)
        {
            var r = new Color[w * h];
            for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int w, int h, Color[] colors, int miplevel = 0) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }

        // Copies the source rectangle (from the bottom left) of the active render texture, or of the screen when none is
        // active, to destX, destY. Nothing is drawn: a render texture holds its camera's plain picture, the screen is black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture target = RenderTexture.active;
            int w = target != null ? target.width : Screen.width, h = target != null ? target.height : Screen.height;
            for (int j = Math.Max(0, (int)source.y); j < Math.Min(h, (int)source.y + (int)source.height); j++)
                for (int i = Math.Max(0, (int)source.x); i < Math.Min(w, (int)source.x + (int)source.width); i++)
                    SetPixel(destX + i - (int)source.x, destY + j - (int)source.y, target != null ? target.m_Color : Color.black);
        }
        /// <summary>
        /// Does nothing, since the pixels are only ever kept in memory; in Unity, Apply uploads
        /// them to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public byte[] EncodeToPNG() { return Encode(SKEncodedImageFormat.Png, 100); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality) { return Encode(SKEncodedImageFormat.Jpeg, quality); }

        // a JPEG, or a texture of a format without alpha, keeps no alpha
        byte[] Encode(SKEncodedImageFormat kind, int quality)
        {
            bool opaque = kind == SKEncodedImageFormat.Jpeg || format == TextureFormat.RGB24;
            using (var bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, opaque ? SKAlphaType.Opaque : SKAlphaType.Unpremul)))
            {
                byte[] bytes = new byte[bitmap.RowBytes * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = Pixels[(height - 1 - y) * width + x];
                        int i = y * bitmap.RowBytes + x * 4;
                        bytes[i] = c.r; bytes[i + 1] = c.g; bytes[i + 2] = c.b; bytes[i + 3] = opaque ? (byte)255 : c.a;
                    }
                Marshal.Copy(bytes, 0, bitmap.GetPixels(), bytes.Length);
                using (SKData data = bitmap.Encode(kind, quality)) return data == null ? new byte[0] : data.ToArray();
            }
        }

        // Decodes a PNG or JPEG into the texture, which takes the picture's size; false for other data.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            using (SKData encoded = SKData.CreateCopy(data))
            using (SKCodec codec = SKCodec.Create(encoded))
            {
                if (codec == null) return false;
                var info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
                using (SKBitmap bitmap = SKBitmap.Decode(codec, info))
                {
                    if (bitmap == null) return false;
                    byte[] bytes = bitmap.Bytes;
                    width = info.Width;
                    height = info.Height;
                    m_Pixels = new Color[width * height];
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            int i = (height - 1 - y) * bitmap.RowBytes + x * 4;
                            m_Pixels[y * width + x] = new Color32(bytes[i], bytes[i + 1], bytes[i + 2], bytes[i + 3]);
                        }
                    return true;
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        internal Color m_Color = Color.clear;	// the plain picture its camera last rendered
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Does nothing, unlike Unity, which frees the texture's GPU memory.
        /// </summary>
        public void Release() { }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public sealed class WebCamTexture : Texture
    {
        /// <summary>
        /// Always empty, so no webcam can be found, and Play and Stop do nothing.
        /// </summary>
        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
        public string deviceName { get; set; }
        public void Play() { }
        public void Stop() { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; internal set; } = new Texture2D(0, 0);	// a blank sprite's is blank
        public Rect rect { get; internal set; }
        public Rect textureRect { get { return rect; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public sealed class Font : Object
    {
        Font() { }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_Owner;
            public bool enabled { get { return m_Owner.m_EmissionEnabled; } set { m_Owner.m_EmissionEnabled = value; } }
        }

        internal bool m_EmissionEnabled = true;
        bool m_Playing;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float gravityModifier { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool isPlaying { get { return m_Playing; } }
        public EmissionModule emission { get { return new EmissionModule { m_Owner = this }; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        /// <summary>
        /// Does nothing: no particles are simulated, so IsAlive only reports whether Play was
        /// called more recently than Stop.
        /// </summary>
        public void Simulate(float t) { }
        public bool IsAlive() { return m_Playing; }
    }

    public class ParticleEmitter : Component
    {
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        /// <summary>
        /// The Gizmos drawing calls do nothing, while the colour and matrix keep the values they
        /// are given.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class AssetBundle : Object
    {
        AssetBundle() { }
        // the bundles are not here: a bundle's asset is what Resources gives under the bundle's name (a blank placeholder if no file)
        public static AssetBundle LoadFromFile(string path) { return new AssetBundle { name = System.IO.Path.GetFileName(path) }; }
        public Object LoadAsset(string name) { return Resources.Load(this.name + "/" + name); }
        /// <summary>
        /// Does nothing, since a bundle here holds no loaded assets.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
