// Stand-in for the Unity engine: AnimatorStateInfo, the state an Animator was last told to play.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_Name;

        internal AnimatorStateInfo(int shortNameHash)
        {
            m_Name = shortNameHash;
        }

        public int shortNameHash => m_Name;

        public bool IsName(string name)
        {
            return name != null && Animator.StringToHash(name) == m_Name;
        }
    }
}
