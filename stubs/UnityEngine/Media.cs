// Stand-in for the Unity engine (UnityEngine): audio, animators, cameras and textures (the renderer
// is a plain stand-in: rendering leaves blank pixels, EncodeToPNG writes a real PNG of them), and WWW,
// which does a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only logs the clip's name, or "muted" while the listener is paused or at volume zero;
        /// Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip shot)
        {
            Debug.Log("AudioSource: " + (AudioListener.pause || AudioListener.volume == 0f ? "muted " : "play ") + (shot == null ? "nothing" : shot.name));
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            Debug.Log("Animator " + name + ": play " + stateName);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            // Stores 3 bytes a pixel whatever the format, and ignores mipChain, unlike Unity's
            // Texture2D.
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Does nothing here, so the pixels stay zero; Unity copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream data = new MemoryStream();
            using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            }
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            uint crc = 0xFFFFFFFF;
            foreach (byte b in new ArraySegment<byte>(head, 4, 4))
            {
                crc = Crc(crc, b);
            }
            foreach (byte b in data)
            {
                crc = Crc(crc, b);
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(head);
            s.Write(data);
            s.Write(tail);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    public class Camera : Behaviour
    {
        public float depth;
        public RenderTexture targetTexture;

        /// <summary>
        /// Empty here; Unity renders the camera's view into its target.
        /// </summary>
        public void Render()
        {
        }
    }

    public class WWWForm
    {
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value) { Fields[fieldName] = value; }
        /// <summary>
        /// Drops fileName, unlike Unity, which sends it with the file.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Files[fieldName] = contents; }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url)
        {
            request = client.GetStringAsync(url);
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : string.Empty; } }
        public string error { get { return !request.IsCompleted ? null : request.IsCompletedSuccessfully ? null : request.Exception == null ? "cancelled" : request.Exception.GetBaseException().Message; } }
    }
}
