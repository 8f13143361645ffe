// Stand-in for Unity's rendering and sound devices: materials and textures hold their values,
// the screen is blank, PNGs are real files, audio sources keep a state and make no sound.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;

        public Material(string _name)
        {
            name = _name;
        }

        public Material(Material _source)
        {
            name = _source.name;
            color = _source.color;
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials;
        Material[] own;

        /// <summary>The renderer's own copies of its shared materials, made on first read.</summary>
        public Material[] materials
        {
            get
            {
                if (own == null)
                {
                    // The copies keep their source's name and sharedMaterials keeps the originals,
                    // unlike Unity, which adds (Instance) to the copies' names and makes
                    // sharedMaterials return them.
                    own = Array.ConvertAll(sharedMaterials, x => new Material(x));
                }
                return own;
            }
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        Color32[] pixels;

        public Texture2D(int _width, int _height)
        {
            width = _width;
            height = _height;
            pixels = new Color32[_width * _height];
        }

        /// <summary>
        /// Format and mip chain are ignored, so an RGB24 texture still stores and encodes alpha,
        /// unlike Unity.
        /// </summary>
        public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain) : this(_width, _height)
        {
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Reads from the screen, which is blank: opaque black.</summary>
        public void ReadPixels(Rect _source, int _destX, int _destY)
        {
            for (int y = 0; y < _source.height; y++)
            {
                for (int x = 0; x < _source.width; x++)
                {
                    pixels[(_destY + y) * width + _destX + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        public void Apply()
        {
        }

        /// <summary>A PNG of the pixels: 8-bit RGBA, rows from the top.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream rows = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(rows, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        zlib.Write(new byte[] { c.r, c.g, c.b, c.a }, 0, 4);
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream _png, string _type, byte[] _data)
        {
            byte[] chunk = new byte[_data.Length + 12];
            BigEndian(chunk, 0, (uint)_data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)_type[i];
            }
            _data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(chunk, chunk.Length - 4, ~crc);
            _png.Write(chunk, 0, chunk.Length);
        }

        static void BigEndian(byte[] _bytes, int _at, uint _value)
        {
            for (int i = 0; i < 4; i++)
            {
                _bytes[_at + i] = (byte)(_value >> (24 - 8 * i));
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot)
        {
            // The pivot is dropped; Unity keeps it on the sprite.
            return new Sprite { texture = _texture, textureRect = _rect };
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a PNG of the blank screen.</summary>
        public static void CaptureScreenshot(string _path)
        {
            Texture2D screen = new Texture2D(Screen.width, Screen.height);
            screen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(_path, screen.EncodeToPNG());
        }
    }

    public class Camera : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Playing, paused or stopped; no sound.</summary>
    public class AudioSource : Behaviour
    {
        enum State { stopped, playing, paused }
        State state;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;

        public bool isPlaying
        {
            get { return state == State.playing; }
        }

        public void Play()
        {
            // The source stays playing until Pause or Stop, while in Unity a clip that does not
            // loop ends by itself and isPlaying turns false.
            state = State.playing;
        }

        public void Pause()
        {
            if (state == State.playing)
            {
                state = State.paused;
            }
        }

        public void UnPause()
        {
            if (state == State.paused)
            {
                state = State.playing;
            }
        }

        public void Stop()
        {
            state = State.stopped;
        }

        public void PlayOneShot(AudioClip _clip)
        {
            state = State.playing;
        }
    }
}
