// Stand-in for Unity's asset types: Texture, Texture2D (decoded and encoded with System.Drawing), Sprite,
// TextAsset, AudioClip (length from the WAV header) (engine stand-in, not the real engine).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's texture, sprite, text and audio assets in managed memory. Texture2D keeps
    /// its pixels in an array, bottom row first, and converts image bytes to and from that array
    /// through System.Drawing. Sprite wraps a rectangle of such a texture. TextAsset returns raw
    /// bytes or UTF-8 text. AudioClip reads only the format and size values from a WAV header,
    /// never the samples.
    /// </summary>
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width => m_Width;
        public virtual int height => m_Height;
    }

    /// <summary>Pixels kept bottom row first, as Unity does.</summary>
    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipChain argument is ignored: Unity builds mipmap levels when it is true, while this
        /// stub only ever holds the single full-size pixel array.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Init(width, height);
        }

        void Init(int w, int h)
        {
            m_Width = Math.Max(1, w);
            m_Height = Math.Max(1, h);
            m_Pixels = new Color32[m_Width * m_Height];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = new Color32(205, 205, 205, 205);
            }
        }

        public TextureFormat format { get; private set; }

        internal static Texture2D Filled(Color32 c)
        {
            Texture2D t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++)
            {
                t.m_Pixels[i] = c;
            }
            return t;
        }

        internal override Object CloneAsset()
        {
            Texture2D t = (Texture2D)base.CloneAsset();
            t.m_Pixels = (Color32[])m_Pixels.Clone();
            return t;
        }

        public bool LoadImage(byte[] data) => LoadImage(data, false);

        /// <summary>
        /// Any image that System.Drawing can decode loads here, whereas Unity's LoadImage reads
        /// only PNG and JPG data. markNonReadable is ignored: Unity would drop the CPU-side copy so
        /// the pixels can no longer be read, but here GetPixels and EncodeToPNG keep working after
        /// the load.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Bitmap bmp = new Bitmap(ms))
                {
                    FromBitmap(bmp);
                }
                format = TextureFormat.RGBA32;
                return true;
            }
            catch (Exception)
            {
                // Unity shows a red-question-mark 8x8 texture for undecodable data.
                Init(8, 8);
                return false;
            }
        }

        void FromBitmap(Bitmap bmp)
        {
            int w = bmp.Width, h = bmp.Height;
            int[] argb = new int[w * h];
            BitmapData bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int row = 0; row < h; row++)
                {
                    Marshal.Copy(bd.Scan0 + row * bd.Stride, argb, row * w, w);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int p = argb[(h - 1 - y) * w + x];
                    m_Pixels[y * w + x] = new Color32((byte)(p >> 16), (byte)(p >> 8), (byte)p, (byte)(p >> 24));
                }
            }
        }

        Bitmap ToBitmap()
        {
            Bitmap bmp = new Bitmap(m_Width, m_Height, PixelFormat.Format32bppArgb);
            int[] argb = new int[m_Width * m_Height];
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    argb[(m_Height - 1 - y) * m_Width + x] = (c.a << 24) | (c.r << 16) | (c.g << 8) | c.b;
                }
            }
            BitmapData bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, m_Width, m_Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int row = 0; row < m_Height; row++)
                {
                    Marshal.Copy(argb, row * m_Width, bd.Scan0 + row * bd.Stride, m_Width);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return bmp;
        }

        public byte[] EncodeToPNG()
        {
            using (Bitmap bmp = ToBitmap())
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG() => EncodeToJPG(75);

        public byte[] EncodeToJPG(int quality)
        {
            using (Bitmap bmp = ToBitmap())
            using (Bitmap rgb = new Bitmap(m_Width, m_Height, PixelFormat.Format24bppRgb))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(rgb))
                {
                    g.DrawImage(bmp, 0, 0, m_Width, m_Height);
                }
                ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters ps = new EncoderParameters(1);
                ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
                rgb.Save(ms, codec, ps);
                return ms.ToArray();
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    r[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
                }
            }
            return r;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        /// <summary>
        /// The body is empty because no GPU copy exists. SetPixel and SetPixels already take effect
        /// without Apply, unlike Unity, where they show only after Apply uploads them.
        /// makeNoLongerReadable is ignored too, so the texture stays readable.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

    }

    public sealed class Sprite : Object
    {
        static Sprite s_Blank;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                return null;
            }
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width + 0.001f || rect.yMax > texture.height + 0.001f)
            {
                Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
                return null;
            }
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }

        internal static Sprite FromTexture(Texture2D t) => Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0.5f, 0.5f));

        /// <summary>The shared blank placeholder that layouts name with `blank`.</summary>
        internal static Sprite Blank
        {
            get
            {
                if (s_Blank == null)
                {
                    Texture2D t = Texture2D.Filled(new Color32(255, 255, 255, 255));
                    t.name = "blank";
                    s_Blank = FromTexture(t);
                }
                return s_Blank;
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes => m_Bytes;

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;

        /// <summary>A clip from a RIFF/WAVE file: the length comes from its fmt and data chunks.</summary>
        internal static AudioClip FromWav(string name, byte[] data)
        {
            AudioClip clip = new AudioClip { name = name };
            if (data == null || data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
            {
                Debug.LogWarning("AudioClip " + name + ": not a WAV file");
                return clip;
            }
            int pos = 12, bits = 16;
            while (pos + 8 <= data.Length)
            {
                string id = Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "fmt " && pos + 24 <= data.Length)
                {
                    clip.channels = Math.Max(1, (int)BitConverter.ToInt16(data, pos + 10));
                    clip.frequency = BitConverter.ToInt32(data, pos + 12);
                    bits = Math.Max(8, (int)BitConverter.ToInt16(data, pos + 22));
                }
                else if (id == "data")
                {
                    int bytes = Math.Min(size < 0 ? int.MaxValue : size, data.Length - pos - 8);
                    clip.samples = bytes / (clip.channels * bits / 8);
                    clip.length = clip.frequency > 0 ? (float)clip.samples / clip.frequency : 0f;
                    break;
                }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
