// Stand-in for the Unity engine: PlayableAsset, an asset a PlayableDirector plays for its duration.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => double.PositiveInfinity;
    }
}
