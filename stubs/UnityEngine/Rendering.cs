// Stand-in for the Unity engine: rendering as data (renderers, lines, materials, textures, sprites, cameras, canvas).
// Nothing is drawn: a camera renders nothing and a capture (ReadPixels) reads blank pixels of the size asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum LineAlignment { TransformZ }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> mPositions = new List<Vector3>();
        float mStart = 1f;

        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public LineAlignment alignment { get; set; }
        public float widthMultiplier { get; set; } = 1f;
        public float startWidth { get { return mStart * widthMultiplier; } set { mStart = value / widthMultiplier; } }

        public int positionCount
        {
            get { return mPositions.Count; }
            set
            {
                while (mPositions.Count > value) mPositions.RemoveAt(mPositions.Count - 1);
                while (mPositions.Count < value) mPositions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
        public Vector3 GetPosition(int index) { return mPositions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < mPositions.Count; i++) mPositions[i] = positions[i];
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, whereas Unity's Shader.Find returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { mName = name }; }
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader argument is ignored, whereas Unity's Material keeps it as its shader.
        /// </summary>
        public Material(Shader shader) { mName = ""; }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Texture : Object
    {
        internal int mWidth, mHeight;
        public int width { get { return mWidth; } }
        public int height { get { return mHeight; } }
    }

    // Pixels are not kept: a texture is its size.
    public class Texture2D : Texture
    {
        static Texture2D sWhite;

        public Texture2D(int width, int height) { mWidth = width; mHeight = height; mName = ""; }

        public static Texture2D whiteTexture { get { return sWhite ?? (sWhite = new Texture2D(4, 4)); } }

        // From the screen or RenderTexture.active: blank pixels, as nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth is ignored, whereas Unity uses it as the depth buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { mWidth = width; mHeight = height; mName = ""; }
    }

    public static class ImageConversion
    {
        static readonly byte[] sSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        // Reads the size from the PNG header.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Only a PNG header is read, and no pixels are decoded; Unity's LoadImage also accepts
            // JPG data and decodes the pixels into the texture.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(sSignature)) return false;
            tex.mWidth = BigEndian(data, 16);
            tex.mHeight = BigEndian(data, 20);
            return true;
        }

        // A real PNG of the texture's size, with blank (transparent) pixels.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            MemoryStream png = new MemoryStream();
            png.Write(sSignature);
            byte[] header = new byte[13];
            Put(header, 0, tex.width);
            Put(header, 4, tex.height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                z.Write(new byte[(tex.width * 4 + 1) * tex.height]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

        static void Put(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            Put(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            Put(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
    }

    public class Sprite : Object
    {
        internal Rect mRect;

        public Rect rect { get { return mRect; } }
        public Rect textureRect { get { return mRect; } }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Renders nothing, whereas Unity draws the camera's view into its targetTexture, or to the
        /// screen when there is none.
        /// </summary>
        public void Render() { }

        // The first enabled camera, on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour { }
}
