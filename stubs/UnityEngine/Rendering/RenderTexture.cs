// Stand-in for the Unity engine: RenderTexture, a texture a camera would render into.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private bool _created;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public bool Create()
        {
            _created = true;
            return true;
        }
    }
}
