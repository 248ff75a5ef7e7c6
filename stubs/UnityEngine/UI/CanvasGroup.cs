// Stand-in for the Unity engine: CanvasGroup, the alpha and interaction switches of a UI subtree. A group that is not interactable makes the Selectables under it non-interactable.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = value;
        }

        public bool interactable => m_Interactable;
    }
}
