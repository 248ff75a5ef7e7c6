// Stand-in for the Unity engine: NavMeshHit, a point found on the NavMesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        /// <summary>The area mask (1 &lt;&lt; area index) of the NavMesh at the position.</summary>
        public int mask { get; set; }
    }
}
