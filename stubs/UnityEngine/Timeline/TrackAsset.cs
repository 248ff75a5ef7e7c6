// Stand-in for the Unity engine's Timeline package: TrackAsset, one track of a timeline.
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] private double m_End;

        /// <summary>Stand-in only: where the track's last clip ends, which Unity reads from the clips.</summary>
        public double end
        {
            set => m_End = value;
        }

        public override double duration => m_End;
    }
}
