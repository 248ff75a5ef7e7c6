// Stand-in for the Unity engine: the kinds of animator controller parameters.
namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float,
        Int,
        Bool,
        Trigger
    }
}
