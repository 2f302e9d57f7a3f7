// Stand-in for the engine's built-in components: the orthographic camera, box colliders with point
// queries, and renderers, text, animator, audio, particles and screenshots that keep their state
// and draw or sound nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// This always acts as an unrotated orthographic camera. Unity also applies the camera's
        /// rotation and uses perspective when the camera is not orthographic. For example, with a
        /// 1600×900 screen, size 5 and the camera at the origin, the screen point (1600, 450) maps
        /// to x = 0.5·2·5·(16/9) ≈ 8.89.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var center = transform.position;
            return new Vector3(center.x + (screen.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               center.y + (screen.y / Screen.height - 0.5f) * 2f * orthographicSize,
                               center.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var center = transform.position;
            return new Vector3(((world.x - center.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((world.y - center.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                               world.z - center.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// These bounds ignore the collider's offset and the transform's scale, both of which
        /// Unity's collider bounds include. A 1×1 box on an object scaled by 2 still tests as 1×1
        /// here.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>With a zero direction, as the game uses it: the collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            new RaycastHit2D { collider = OverlapPoint(origin, layerMask), point = origin };

        /// <summary>
        /// The first match in Engine.Live order wins, while Unity returns the overlapping collider
        /// with the lowest Z.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Engine.Live()
                  .Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                  .Select(go => go.GetComponent<Collider2D>())
                  .FirstOrDefault(c => c != null && c.enabled && c.bounds.Contains(point));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    /// <summary>A named placeholder: there is no art here.</summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public int nameHash;
    }

    /// <summary>Keeps the triggers set and not yet reset; its parameters are every trigger it was given.</summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public AnimatorControllerParameter[] parameters =>
            names.Select(n => new AnimatorControllerParameter { name = n.Value, nameHash = n.Key }).ToArray();

        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => hash * 31 + c);

        public void SetTrigger(string name)
        {
            names[StringToHash(name)] = name;
            triggers.Add(name);
        }

        public void ResetTrigger(int id)
        {
            if (names.TryGetValue(id, out var name))
            {
                triggers.Remove(name);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>The last clip played once, and at what volume.</summary>
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public enum TextureFormat
    {
        ARGB32,
        RGBA32,
    }

    /// <summary>
    /// Holds RGBA pixels. Reading the screen gives opaque black, since nothing is drawn, and takes
    /// effect on the texture at Apply.
    /// </summary>
    public class Texture2D : Object
    {
        private Color[] pixels;
        private readonly Color[] read;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
            read = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }
        public TextureFormat format { get; }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    read[(destY + y) * width + destX + x] = Color.black;
                }
            }
        }

        public void Apply()
        {
            pixels = (Color[])read.Clone();
        }

        /// <summary>A valid PNG of the pixels: 8-bit RGBA, rows top first, no filter.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255)).ToArray(), 0, 4);
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeAndData = type.Select(c => (byte)c).Concat(data).ToArray();
            png.Write(BigEndian(data.Length), 0, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in typeAndData)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            png.Write(BigEndian((int)~crc), 0, 4);
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank capture of the screen's size into Application.persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            // The file is written during this call. Unity captures at the end of the frame, so
            // there the file is not yet on disk when the call returns.
            var texture = new Texture2D(Screen.width, Screen.height);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), texture.EncodeToPNG());
        }
    }
}
