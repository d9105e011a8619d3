// Stand-in for Unity's engine API (headless; no renderer): renderers, sprites, textures, materials, camera, 2D physics holders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        readonly Dictionary<int, Color> block = new Dictionary<int, Color>();
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyTo(block);

        // The sprite's box scaled and placed by the transform (world axis-aligned); a point without a sprite.
        public Bounds bounds
        {
            get
            {
                if (sprite is null) return new Bounds(transform.position, Vector3.zero);
                var sb = sprite.bounds;
                var t = transform;
                Vector3 scale = t.lossyScale, e = sb.size * 0.5f;
                var rot = t.rotation;
                var ext = Vector3.Abs(rot.Rotate(new Vector3(e.x * scale.x, 0f, 0f))) + Vector3.Abs(rot.Rotate(new Vector3(0f, e.y * scale.y, 0f))) + Vector3.Abs(rot.Rotate(new Vector3(0f, 0f, e.z * scale.z)));
                return new Bounds(t.position + rot.Rotate(Vector3.Scale(sb.center, scale)), ext * 2f);
            }
        }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        internal void CopyFrom(Dictionary<int, Color> from) { colors.Clear(); foreach (var kv in from) colors[kv.Key] = kv.Value; }
        internal void CopyTo(Dictionary<int, Color> to) { to.Clear(); foreach (var kv in colors) to[kv.Key] = kv.Value; }
    }

    public sealed class Sprite : Object
    {
        Vector2 pivotPixels;
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // Size in units; the pivot sits at the local origin.
        public Bounds bounds => new Bounds(
            new Vector3((rect.width * 0.5f - pivotPixels.x) / pixelsPerUnit, (rect.height * 0.5f - pivotPixels.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

        // pivot is relative to the rect (0.5, 0.5 = centre).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite
        {
            texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
            pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture?.name ?? "",
        };
    }

    public enum FilterMode { Bilinear = 1 }
    public enum TextureWrapMode { Clamp = 1 }
    public enum TextureFormat { RGBA32 = 4 }

    public sealed class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; }
        public int height { get; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height) { }

        Color[] Pixels => pixels ??= new Color[width * height];
        public void SetPixel(int x, int y, Color color)
        {
            // A pixel outside the texture is ignored in this stub, while Unity clamps or repeats
            // the coordinates according to the wrap mode.
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < width * height) throw new ArgumentException("SetPixels: the array has fewer entries than the texture has pixels.");
            Array.Copy(colors, Pixels, width * height);
        }
        public void Apply() { }
        /// <summary>
        /// Both arguments are ignored in this stub, so the pixels stay writable after
        /// makeNoLongerReadable is true, unlike in Unity.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public sealed class Shader : Object
    {
        // A built-in render pipeline: these shaders exist, with these properties.
        static readonly Dictionary<string, string[]> builtIn = new Dictionary<string, string[]>
        {
            ["Sprites/Default"] = new[] { "_MainTex", "_Color" },
            ["Particles/Standard Unlit"] = new[] { "_MainTex", "_Color", "_Mode", "_SrcBlend", "_DstBlend", "_ZWrite" },
        };
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal string[] properties;

        public static Shader Find(string name)
        {
            if (name == null || !builtIn.TryGetValue(name, out var props)) return null;
            if (!found.TryGetValue(name, out var s) || s.destroyed) found[name] = s = new Shader { name = name, properties = props };
            return s;
        }

        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Shader shader;
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public int renderQueue { get; set; } = 2000;
        public Texture2D mainTexture { get => values.TryGetValue("_MainTex", out var t) ? t as Texture2D : null; set => values["_MainTex"] = value; }
        /// <summary>
        /// A name set through SetFloat, SetInt, SetTexture or mainTexture counts as a property here
        /// even when the shader lacks it, while Unity asks only the shader.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(name) || (shader is object && Array.IndexOf(shader.properties, name) >= 0);
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        public void SetTexture(string name, Texture2D value) => values[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public enum CameraClearFlags { SolidColor = 2 }

    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// The field of view is fixed at 60 in this stub, while Unity's fieldOfView can be set.
        /// </summary>
        public float fieldOfView { get; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

        // The first enabled camera on an active object.
        public static Camera main
        {
            // The camera's tag plays no part in this stub, while Unity returns the first enabled
            // camera tagged MainCamera.
            get
            {
                foreach (var c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        // Half the view's height at the given distance in front of the camera.
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Viewport x, y in 0..1 and z as the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var d = position - t.position;
            float z = Vector3.Dot(d, t.forward), h = HalfHeight(z);
            return new Vector3(Vector3.Dot(d, t.right) / (h * aspect) * 0.5f + 0.5f, Vector3.Dot(d, t.up) / h * 0.5f + 0.5f, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float h = HalfHeight(position.z);
            float x = (position.x / Screen.width * 2f - 1f) * h * aspect, y = (position.y / Screen.height * 2f - 1f) * h;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        internal bool Sees(Bounds b)
        {
            var t = transform;
            var d = b.center - t.position;
            var e = b.size * 0.5f;
            float z = Vector3.Dot(d, t.forward), h = HalfHeight(Math.Max(z, 0f));
            return z + e.z >= 0f && Math.Abs(Vector3.Dot(d, t.right)) <= h * aspect + e.x && Math.Abs(Vector3.Dot(d, t.up)) <= h + e.y;
        }
    }

    public sealed class BoxCollider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    // Holds its values; there is no physics simulation.
    public sealed class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;
        public float angularVelocity { get; set; }
    }

    // Nothing samples a gradient (a MinMaxGradient made from one starts particles white), so the keys are not kept.
    public struct GradientColorKey
    {
        public GradientColorKey(Color col, float time) { }
    }

    public struct GradientAlphaKey
    {
        public GradientAlphaKey(float alpha, float time) { }
    }

    public class Gradient
    {
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Reads Resources/<path>.png beside the running assembly: a Sprite of the PNG's size, 100 pixels per unit.
        public static T Load<T>(string path) where T : Object
        {
            // Any other type, Texture2D included, gives null in this stub, while Unity loads the
            // asset as that type.
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(Object)) return null;
            string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".png");
            if (file == null) return null;
            if (cache.TryGetValue(file, out var hit) && !hit.destroyed) return (T)hit;
            var header = new byte[24];
            using (var f = File.OpenRead(file))
                if (f.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G') return null;
            int w = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int h = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            string name = Path.GetFileNameWithoutExtension(file);
            // Only the width and height come from the file, so the texture's pixels stay unset,
            // unlike in Unity, which loads the image.
            var sprite = Sprite.Create(new Texture2D(w, h) { name = name }, new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f), 100f);
            cache[file] = sprite;
            return (T)(Object)sprite;
        }

        // Unity's resource paths ignore case; this file system may not.
        static string FindFile(string dir, string relative)
        {
            foreach (var part in relative.Split('/'))
            {
                if (!Directory.Exists(dir)) return null;
                string next = Path.Combine(dir, part);
                if (!File.Exists(next) && !Directory.Exists(next))
                {
                    next = null;
                    foreach (var entry in Directory.EnumerateFileSystemEntries(dir))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                    if (next == null) return null;
                }
                dir = next;
            }
            return File.Exists(dir) ? dir : null;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
