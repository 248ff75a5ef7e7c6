// Stand-in for the Unity engine: Texture, a picture with a size and no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }
}
