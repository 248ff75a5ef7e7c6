// Stand-in for the Unity engine: whether a PlayableDirector is playing.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }
}
