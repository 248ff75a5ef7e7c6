// Stand-in for the Unity engine: Sprite, a blank picture with a name.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
