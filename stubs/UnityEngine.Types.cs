// Stand-in for the Unity engine's value types, textures and built-in components: only the members the
// game's scripts call. Components keep what was played, triggered or set, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float magnitude => (float)Math.Sqrt(Dot(this, this));

        public void Normalize() => this = magnitude > 1e-5f ? this / magnitude : zero;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis.Normalize();
            float half = angle * Mathf.Deg2Rad / 2f;
            Vector3 v = axis * Mathf.Sin(half);
            return new Quaternion(v.x, v.y, v.z, Mathf.Cos(half));
        }

        /// <summary>Rotates about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, Vector3.forward);

        /// <summary>The rotation that turns the forward axis onto the given direction.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // Turns forward by the shortest arc with no up vector, so roll can differ from Unity's
            // LookRotation, which keeps the result's up toward Vector3.up.
            forward.Normalize();
            Vector3 axis = Vector3.Cross(Vector3.forward, forward);
            float angle = (float)Math.Acos(Math.Clamp(Vector3.Dot(Vector3.forward, forward), -1f, 1f)) * Mathf.Rad2Deg;
            return axis.magnitude < 1e-5f ? AngleAxis(angle, Vector3.up) : AngleAxis(angle, axis);
        }

        /// <summary>
        /// Plain Hamilton product, a then b, so (a * b) * v turns v by b first.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        /// <summary>
        /// The tolerance is a fixed 1e-6, whereas Unity scales it with the larger of the two
        /// magnitudes.
        /// </summary>
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size / 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
    }

    public enum TextureFormat
    {
        ARGB32,
        RGB24
    }

    public class Texture : Object
    {
        public int width, height;
        internal Color[] pixels;

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Format and mipChain are ignored: every texture keeps float Colors, all zero at first,
        /// unlike Unity, which stores pixels in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height)
        {
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);

        /// <summary>
        /// Does nothing here, because SetPixels and ReadPixels already write the kept pixels,
        /// whereas in Unity, Apply uploads them to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>Copies from RenderTexture.active.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture src = RenderTexture.active;
            for (int y = 0; y < Math.Min((int)source.height, height - destY); y++)
            {
                for (int x = 0; x < Math.Min((int)source.width, width - destX); x++)
                {
                    pixels[(destY + y) * width + destX + x] = src.pixels[((int)source.y + y) * src.width + (int)source.x + x];
                }
            }
        }

        public byte[] EncodeToJPG(int quality)
        {
            byte[] rgb = new byte[width * height * 3];
            for (int i = 0; i < pixels.Length; i++)
            {
                rgb[3 * i] = (byte)(Mathf.Clamp01(pixels[i].r) * 255);
                rgb[3 * i + 1] = (byte)(Mathf.Clamp01(pixels[i].g) * 255);
                rgb[3 * i + 2] = (byte)(Mathf.Clamp01(pixels[i].b) * 255);
            }
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(rgb, width, height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }

    /// <summary>Nothing renders, so its pixels stay blank.</summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public bool generateMips;

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit;

        /// <summary>The pivot is given normalized and kept in pixels, as the engine keeps it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    /// <summary>There is no network: the texture is a blank placeholder, and there is no error.</summary>
    public class WWW : IDisposable
    {
        public readonly string url;
        public Texture2D texture;
        public string error;

        public WWW(string url)
        {
            this.url = url;
            texture = new Texture2D(100, 100, TextureFormat.RGB24, false) { name = url };
        }

        public void Dispose()
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Canvas : Component
    {
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
    }

    /// <summary>
    /// Unity's Collider2D has no size. Here every collider is a box of this size centred on the
    /// transform, with no offset, rotation or scale.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = Vector2.one;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class AudioSource : Component
    {
        public bool loop;
        public bool isPlaying;
        public int playCount;

        /// <summary>
        /// isPlaying never turns false, as no clip plays out, unlike Unity, where it clears when
        /// the clip ends. playCount is not part of Unity's AudioSource.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            playCount++;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int playCount;

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }

        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();

        /// <summary>
        /// Triggers are only recorded in order and never consumed, unlike Unity, which sets a
        /// parameter that a transition resets.
        /// </summary>
        public void SetTrigger(string trigger) => triggers.Add(trigger);
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The frame's labels, kept for the start to print.</summary>
        public static readonly List<string> labels = new List<string>();

        /// <summary>
        /// Position and style are ignored, and nothing is drawn.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
}
