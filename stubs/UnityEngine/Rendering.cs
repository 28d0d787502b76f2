// Stand-in for the Unity engine (graphics): textures, sprites, materials, meshes, renderers,
// cameras, canvases and particle systems as plain state; nothing is drawn. Not Unity's code.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's graphics objects as fields with defaults that scripts can read and write, and
    /// computes only a few results: camera conversions between world, viewport and screen points,
    /// sprite bounds from rect and pivot, vertex normals from triangles, and PNG bytes built by the
    /// Png helper from a lazily filled CRC table. Particle modules hold their ParticleSystem and
    /// read or write its fields, so a module value changed and then discarded still changes the
    /// system.
    /// </summary>
    public class Texture : Object
    {
        private readonly int _width;
        private readonly int _height;

        internal Texture(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }

        /// <summary>Size of one texel in UV units: (1/width, 1/height).</summary>
        public Vector2 texelSize
        {
            get { return new Vector2(1f / _width, 1f / _height); }
        }
    }

    public enum TextureFormat
    {
        /// <summary>
        /// Only RGB24 is defined here; Unity's TextureFormat has many more members.
        /// </summary>
        RGB24 = 3
    }

    /// <summary>A texture with a size; its pixels are all black.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
            : base(width, height)
        {
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here; Unity keeps the format and creates
        /// mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : base(width, height)
        {
        }

        /// <summary>There is no frame buffer: the pixels stay black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads the texture's changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>A valid PNG of the texture's size, all black.</summary>
        public byte[] EncodeToPNG()
        {
            return Png.Blank(width, height);
        }
    }

    /// <summary>Writes blank PNG images.</summary>
    internal static class Png
    {
        private static uint[] _crcTable;

        internal static byte[] Blank(int width, int height)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5); // 8 bits, RGB, deflate, no filter, no interlace
            WriteChunk(output, "IHDR", header.ToArray());

            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3]; // filter byte, then black pixels
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            WriteChunk(output, "IDAT", compressed.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static void WriteInt(Stream s, int value)
        {
            s.WriteByte((byte)(value >> 24));
            s.WriteByte((byte)(value >> 16));
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            WriteInt(s, (int)crc);
        }

        private static uint Crc(uint crc, byte[] data)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            foreach (byte b in data) crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    /// <summary>Axis-aligned box given by its center and size.</summary>
    public struct Bounds
    {
        private Vector3 _center;
        private Vector3 _size;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _size = size;
        }

        public Vector3 center
        {
            get { return _center; }
        }
    }

    /// <summary>A part of a texture shown as an image; 100 pixels make one world unit.</summary>
    public class Sprite : Object
    {
        private const float PixelsPerUnit = 100f;

        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;

        public Rect rect
        {
            get { return _rect; }
        }

        /// <summary>The sprite's box in its local space (world units), placed by its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(_rect.width / PixelsPerUnit, _rect.height / PixelsPerUnit, 0f);
                var center = new Vector3((0.5f - _pivot.x) * size.x, (0.5f - _pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>A sprite showing rect of texture; pivot is relative to the rect (0..1).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { _texture = texture, _rect = rect, _pivot = pivot };
        }

        /// <summary>Blank sprite standing for art that does not ship.</summary>
        internal static Sprite Placeholder(string name)
        {
            var texture = new Texture2D(2, 2) { name = name };
            return new Sprite
            {
                name = name,
                _texture = texture,
                _rect = new Rect(0f, 0f, 2f, 2f),
                _pivot = new Vector2(0.5f, 0.5f)
            };
        }
    }

    public class Material : Object
    {
        private Texture _mainTexture;

        public Texture mainTexture
        {
            get { return _mainTexture; }
            set { _mainTexture = value; }
        }
    }

    /// <summary>Geometry as arrays; reading an array gives a copy, as in Unity.</summary>
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Vector2[] _uv = new Vector2[0];
        private Color[] _colors = new Color[0];
        private Vector3[] _normals = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = value != null ? (int[])value.Clone() : new int[0]; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _triangles = new int[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _normals = new Vector3[0];
        }

        /// <summary>Bounds are not kept; nothing to do.</summary>
        public void RecalculateBounds()
        {
        }

        /// <summary>Sets each vertex normal to the normalized sum of the normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            var normals = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
                Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
            _normals = normals;
        }
    }

    /// <summary>Base of the components that would draw something.</summary>
    public class Renderer : Component
    {
        private bool _enabled = true;
        private int _sortingOrder;
        private string _sortingLayerName = "Default";
        private Material _material;
        private bool _receiveShadows = true;
        private Rendering.ShadowCastingMode _shadowCastingMode = Rendering.ShadowCastingMode.On;
        private Rendering.ReflectionProbeUsage _reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
        private Rendering.LightProbeUsage _lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return _sortingLayerName; }
            set { _sortingLayerName = value; }
        }

        /// <summary>The renderer's material (no per-renderer copy is made here).</summary>
        public Material material
        {
            get { return _material; }
            set { _material = value; }
        }

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        public bool receiveShadows
        {
            get { return _receiveShadows; }
            set { _receiveShadows = value; }
        }

        public Rendering.ShadowCastingMode shadowCastingMode
        {
            get { return _shadowCastingMode; }
            set { _shadowCastingMode = value; }
        }

        public Rendering.ReflectionProbeUsage reflectionProbeUsage
        {
            get { return _reflectionProbeUsage; }
            set { _reflectionProbeUsage = value; }
        }

        public Rendering.LightProbeUsage lightProbeUsage
        {
            get { return _lightProbeUsage; }
            set { _lightProbeUsage = value; }
        }

        /// <summary>Older switch for light probes: the same as lightProbeUsage being BlendProbes.</summary>
        public bool useLightProbes
        {
            get { return _lightProbeUsage != Rendering.LightProbeUsage.Off; }
            set { _lightProbeUsage = value ? Rendering.LightProbeUsage.BlendProbes : Rendering.LightProbeUsage.Off; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite _sprite;
        private Color _color = Color.white;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh mesh
        {
            get { return _mesh; }
            set { _mesh = value; }
        }
    }

    /// <summary>
    /// An orthographic camera looking along its forward axis. It covers 2 * orthographicSize world
    /// units vertically and aspect times that horizontally, over a Screen.width x Screen.height
    /// pixel screen. Viewport coordinates go from 0 to 1 across the view.
    /// </summary>
    public class Camera : Behaviour
    {
        private float _orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera; this stub ignores tags
                // and returns the first enabled Camera found, whatever its tag.
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                {
                    var camera = (Camera)o;
                    if (camera.enabled) return camera;
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        public int pixelWidth
        {
            // Always the full screen width here; in Unity, pixelWidth is the width of the camera's
            // viewport rect in pixels, so it can be smaller than the screen.
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            // Always derived from the screen size here; in Unity, aspect can also be set, and the
            // set value is then used.
            get { return (float)pixelWidth / pixelHeight; }
        }

        public float nearClipPlane
        {
            // Fixed at 0.3 and read-only here; in Unity, nearClipPlane can be set, and 0.3 is only
            // its default.
            get { return 0.3f; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = 2f * _orthographicSize;
            return new Vector3(local.x / (height * aspect) + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = 2f * _orthographicSize;
            var local = new Vector3((position.x - 0.5f) * height * aspect, (position.y - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        private RenderMode _renderMode;
        private int _sortingOrder;
        private string _sortingLayerName = "Default";
        private bool _overrideSorting;
        private Camera _worldCamera;

        public RenderMode renderMode
        {
            get { return _renderMode; }
            set { _renderMode = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return _sortingLayerName; }
            set { _sortingLayerName = value; }
        }

        public bool overrideSorting
        {
            get { return _overrideSorting; }
            set { _overrideSorting = value; }
        }

        public Camera worldCamera
        {
            get { return _worldCamera; }
            set { _worldCamera = value; }
        }
    }

    /// <summary>
    /// Particle effect as plain state: Play/Stop switch isPlaying; no particle is ever emitted, so
    /// nothing is playing by itself (Play On Awake is not imitated).
    /// The modules are views that read and write the system's settings.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool _isPlaying;
        private bool _loop = true;
        private int _maxParticles = 1000;
        private MinMaxGradient _startColor = new MinMaxGradient(Color.white);
        private MinMaxCurve _startLifetime = new MinMaxCurve(5f);
        private float _shapeRadius = 1f;
        private MinMaxCurve _frameOverTime = new MinMaxCurve(0f);

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        /// <summary>Starts this system and the particle systems below it.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps._isPlaying = true;
        }

        /// <summary>Stops this system and the particle systems below it.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) ps._isPlaying = false;
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(this); }
        }

        /// <summary>There are no live particles: copies none and returns 0.</summary>
        public int GetParticles(Particle[] particles)
        {
            return 0;
        }

        /// <summary>There is no simulation to receive particles; nothing changes.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
        }

        public struct Particle
        {
            private Vector3 _position;
            private float _remainingLifetime;
            private float _startLifetime;

            public Vector3 position
            {
                get { return _position; }
                set { _position = value; }
            }

            public float remainingLifetime
            {
                get { return _remainingLifetime; }
                set { _remainingLifetime = value; }
            }

            public float startLifetime
            {
                get { return _startLifetime; }
                set { _startLifetime = value; }
            }
        }

        /// <summary>A color, or a range of colors to pick from.</summary>
        public struct MinMaxGradient
        {
            private Color _color;
            private Color _colorMin;
            private Color _colorMax;

            public MinMaxGradient(Color color)
            {
                _color = color;
                _colorMin = color;
                _colorMax = color;
            }

            public Color color
            {
                get { return _color; }
                set { _color = value; }
            }

            public Color colorMin
            {
                get { return _colorMin; }
                set { _colorMin = value; }
            }

            public Color colorMax
            {
                get { return _colorMax; }
                set { _colorMax = value; }
            }
        }

        /// <summary>A value, or a range of values to pick from.</summary>
        public struct MinMaxCurve
        {
            private float _constantMin;
            private float _constantMax;

            public MinMaxCurve(float constant)
            {
                _constantMin = constant;
                _constantMax = constant;
            }

            public float constantMin
            {
                get { return _constantMin; }
                set { _constantMin = value; }
            }

            public float constantMax
            {
                get { return _constantMax; }
                set { _constantMax = value; }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }

            public int maxParticles
            {
                get { return _system._maxParticles; }
                set { _system._maxParticles = value; }
            }

            public MinMaxGradient startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return _system._startLifetime; }
                set { _system._startLifetime = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius
            {
                get { return _system._shapeRadius; }
                set { _system._shapeRadius = value; }
            }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem _system;

            internal TextureSheetAnimationModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve frameOverTime
            {
                get { return _system._frameOverTime; }
                set { _system._frameOverTime = value; }
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }

    public enum ReflectionProbeUsage
    {
        Off,
        BlendProbes,
        BlendProbesAndSkybox,
        Simple
    }

    public enum LightProbeUsage
    {
        Off,
        BlendProbes,
        UseProxyVolume
    }
}
