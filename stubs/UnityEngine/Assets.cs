// Stand-in for Unity's asset types (shaders, materials, textures, sprites, audio clips): blank objects with a name and the values set on them.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader()
        {
        }

        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        internal Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
    }

    public abstract class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
        }

        /// <summary>
        /// Any non-empty data gives true here without decoding it, unlike Unity, which returns
        /// false when the bytes are not a readable image.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public Rect rect => new Rect(0f, 0f, 100f, 100f);
    }

    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }
    }
}
