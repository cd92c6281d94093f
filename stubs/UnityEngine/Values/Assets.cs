// Stand-in for Unity's asset types Sprite, Texture, Texture2D, Material, Shader and AudioClip
// (UnityEngine): named placeholders that hold what is set on them; no pixels, no sound.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public class Shader : Object
    {
        internal Shader()
        {
        }

        // There are no shaders here: any name gives a placeholder of that name.
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        internal Material()
        {
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
    }

    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
