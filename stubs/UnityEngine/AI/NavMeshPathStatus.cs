// Stand-in for the Unity engine: NavMeshPathStatus.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathInvalid
    }
}
