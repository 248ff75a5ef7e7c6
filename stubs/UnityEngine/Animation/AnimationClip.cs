// Stand-in for the Unity engine: AnimationClip, a named clip with a length and nothing to play.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length;

        /// <summary>Stand-in only: Unity reads the length from the clip's curves; the host gives it here.</summary>
        public AnimationClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length => m_Length;
    }
}
