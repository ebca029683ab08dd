// Stand-in for Unity's art and media assets: blank placeholders that keep only the values
// the scripts set and read (Resources.Load gives one named after its path).
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
