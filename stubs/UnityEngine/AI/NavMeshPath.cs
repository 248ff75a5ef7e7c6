// Stand-in for the Unity engine: NavMeshPath, the corners of a path (here a straight one: start, end).
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public NavMeshPath()
        {
            corners = new Vector3[0];
        }

        public Vector3[] corners { get; internal set; }
    }
}
