// Stand-in for the Unity engine's Timeline package: AnimationTrack, a track bound to an Animator's object.
namespace UnityEngine.Timeline
{
    public class AnimationTrack : TrackAsset
    {
    }
}
