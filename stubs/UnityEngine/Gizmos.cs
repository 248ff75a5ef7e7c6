// Stand-in for the Unity engine: Gizmos, editor drawing that does nothing (OnDrawGizmos is never sent).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color
        {
            set { }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
