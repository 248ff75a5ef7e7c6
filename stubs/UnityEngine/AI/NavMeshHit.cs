// Stand-in for the Unity engine: NavMeshHit, a point found on the NavMesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }

        public float distance { get; set; }

        /// <summary>The area mask (1 &lt;&lt; area index) of the NavMesh at the position.</summary>
        public int mask { get; set; }

        public bool hit { get; set; }
    }
}
