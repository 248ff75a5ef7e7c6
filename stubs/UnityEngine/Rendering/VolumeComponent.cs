// Stand-in for the Unity engine's render pipeline core: VolumeComponent, one set of post-processing overrides in a profile.
namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
    }
}
