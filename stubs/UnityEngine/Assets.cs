// Stand-in for Unity's asset types (textures, sounds, text, shaders, materials): names and sizes only, no pixels or samples.
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Size from the PNG header: the signature, then the IHDR chunk, whose data begins with the
        /// width and the height (big-endian). Null when the bytes are not a PNG.
        /// </summary>
        internal static Texture2D FromPng(byte[] data, string name)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || Tag(data, 1, 3) != "PNG" || Tag(data, 12, 4) != "IHDR")
                return null;
            var texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
            texture.name = name;
            return texture;
        }

        static int BigEndian(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }

        internal static string Tag(byte[] data, int at, int count)
        {
            return Encoding.ASCII.GetString(data, at, count);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds.
        /// </summary>
        public float length;

        /// <summary>
        /// Length from the WAV header: the data chunk's size over the byte rate of the fmt chunk.
        /// Null when the bytes are not a RIFF WAVE file.
        /// </summary>
        internal static AudioClip FromWav(byte[] data, string name)
        {
            if (data == null || data.Length < 12 || Texture2D.Tag(data, 0, 4) != "RIFF" || Texture2D.Tag(data, 8, 4) != "WAVE")
                return null;
            var byteRate = 0;
            var dataSize = 0;
            var at = 12;
            while (at + 8 <= data.Length)
            {
                var id = Texture2D.Tag(data, at, 4);
                var size = LittleEndian(data, at + 4);
                if (id == "fmt " && at + 20 <= data.Length)
                    byteRate = LittleEndian(data, at + 16);
                else if (id == "data")
                    dataSize = size;
                if (size < 0)
                    break;
                at += 8 + size + (size & 1);
            }
            var clip = new AudioClip();
            clip.name = name;
            clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0f;
            return clip;
        }

        static int LittleEndian(byte[] data, int at)
        {
            return data[at] | data[at + 1] << 8 | data[at + 2] << 16 | data[at + 3] << 24;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every name is found.
        /// </summary>
        public static Shader Find(string name)
        {
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(Shader shader)
        {
        }
    }
}
