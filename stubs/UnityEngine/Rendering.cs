// Stands in for the Unity engine: the renderer (a camera fills its target with its background colour),
// rays from screen points, textures with pixels read from render textures, PNG files, and sprites.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class Camera
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);

        /// <summary>The ray from the camera's position through a screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * position.x / pixelWidth - 1) * tan * aspect, y = (2 * position.y / pixelHeight - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>The renderer's plain stand-in: the target texture (if any) is filled with the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null) Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public partial class RenderTexture
    {
        public static RenderTexture active;
        Color[] pixelStore;
        /// <summary>Rows from the bottom up, as Unity lays out texture pixels.</summary>
        internal Color[] pixels => pixelStore ??= new Color[width * height];
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        /// <summary>Copies a block of the active render texture (black where there is none) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    bool inside = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height;
                    pixels[dy * width + dx] = inside ? rt.pixels[sy * rt.width + sx] : Color.black;
                }
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            Array.Copy(colors, pixels, colors.Length);
        }

        /// <summary>The stand-in keeps no GPU copy: pixels are used as they are.</summary>
        public void Apply() { }

        static byte ToByte(float c) => (byte)Math.Round(Mathf.Clamp01(c) * 255);

        /// <summary>A PNG of the pixels, top row first; RGB for RGB24, else RGBA.</summary>
        public byte[] EncodeToPNG()
        {
            int n = format == TextureFormat.RGB24 ? 3 : 4;
            var data = new byte[width * height * n];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * n;
                    data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b);
                    if (n == 4) data[i + 3] = ToByte(c.a);
                }
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height,
                n == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        /// <summary>Reads a PNG or JPG; the texture takes the image's size. False when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    var d = image.Data;
                    pixels[(height - 1 - y) * width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>A sprite showing a part of a texture (the stand-in draws nothing, so only the texture is kept).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture };
    }
}
