// Stand-in for the Unity engine: RuntimeAnimatorController, an animator controller asset that holds its clips.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips;

        protected RuntimeAnimatorController()
        {
            m_AnimationClips = new AnimationClip[0];
        }

        /// <summary>Stand-in only: Unity builds controllers in the editor; the host gives the name and the clips here.</summary>
        public RuntimeAnimatorController(string name, params AnimationClip[] clips)
        {
            this.name = name;
            m_AnimationClips = (AnimationClip[])clips.Clone();
        }

        public virtual AnimationClip[] animationClips => (AnimationClip[])m_AnimationClips.Clone();
    }
}
