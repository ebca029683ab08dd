// Stand-in for Unity's art and media assets: blank placeholders that keep only the values
// the scripts set and read (Resources.Load gives one named after its path). An AudioClip is
// 1 s long unless its data says otherwise (see Serialization.cs and Resources.cs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public readonly int width;
        public readonly int height;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static void WarmupAllShaders()
        {
        }
    }

    /// <summary>Keeps its shader, colours and textures by property name; color is "_Color".</summary>
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Shader shader;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Color color
        {
            get
            {
                Color value;
                return colors.TryGetValue("_Color", out value) ? value : Color.white;
            }
            set { colors["_Color"] = value; }
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            textures[propertyName] = value;
        }

        internal Material Copy()
        {
            Material copy = new Material { name = name, shader = shader };
            copy.colors = new Dictionary<string, Color>(colors);
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class LightProbes : Object
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightProbes lightProbes;
    }

    public static class StaticBatchingUtility
    {
        // Unity merges the meshes under the root for drawing; nothing is drawn here.
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
