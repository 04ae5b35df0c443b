// Stand-in for the Unity engine's textures, materials, camera, audio and particles. Texture2D
// hands image decoding and encoding on to StbImageSharp and StbImageWriteSharp.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Shader.Find returns a new shader for any name, where Unity gives null for one it cannot
    /// find. AudioSource.Play makes no sound, and isPlaying stays true until Stop, whereas Unity
    /// clears it when a clip that does not loop ends. The texture format and mipmap arguments are
    /// ignored.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGBA32, ARGB32, RGB24 }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture2D : Texture
    {
        byte[] pixels;
        public TextureWrapMode wrapMode;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        public static Camera main => (Camera)FindObjectOfType(typeof(Camera));
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}

namespace UnityEngine.UI
{
    // Stand-in for Unity's UI namespace, which one script imports without using.
    internal static class Namespace { }
}
