// Stand-in for the Unity engine: RenderTexture, a texture a camera would render into.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        private bool _created;

        public bool Create()
        {
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }

        public bool IsCreated()
        {
            return _created;
        }
    }
}
