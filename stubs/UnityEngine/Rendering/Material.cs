// Stand-in for the Unity engine: Material, a shader and the values of its properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");

        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        /// <summary>A copy of the source: same name, shader and property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            enableInstancing = source.enableInstancing;
            foreach (KeyValuePair<int, Color> pair in source._colors)
            {
                _colors[pair.Key] = pair.Value;
            }

            foreach (KeyValuePair<int, Texture> pair in source._textures)
            {
                _textures[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }

        public bool enableInstancing { get; set; }

        /// <summary>
        /// Unity's Material.color can also be read, but this stub offers only the setter.
        /// </summary>
        public Color color
        {
            set => SetColor(ColorId, value);
        }

        public void SetColor(int nameID, Color value) => _colors[nameID] = value;

        public void SetTexture(int nameID, Texture value) => _textures[nameID] = value;
    }
}
