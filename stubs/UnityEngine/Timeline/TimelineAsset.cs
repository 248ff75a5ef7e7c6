// Stand-in for the Unity engine's Timeline package: TimelineAsset, a list of tracks that lasts until the last one ends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] private List<TrackAsset> m_Tracks = new List<TrackAsset>();

        public override double duration => m_Tracks.Count == 0 ? 0d : m_Tracks.Max(t => t.duration);

        public T CreateTrack<T>(string name) where T : TrackAsset
        {
            var track = CreateInstance<T>();
            track.name = name;
            m_Tracks.Add(track);
            return track;
        }

        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            return m_Tracks.ToArray();
        }
    }
}
