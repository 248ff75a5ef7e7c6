// Stand-in for the Unity engine: NavMeshObstacle. It holds its values; agents walk straight paths, so it blocks nothing.
namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
    }
}
