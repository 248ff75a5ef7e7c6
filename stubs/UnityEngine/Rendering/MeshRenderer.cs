// Stand-in for the Unity engine: MeshRenderer, a renderer of a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
