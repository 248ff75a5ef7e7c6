// Stand-in for the Unity engine: Image, a UI sprite with a fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public enum Type
        {
            Filled
        }

        public Sprite sprite
        {
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public Type type
        {
            set { }
        }

        public float alphaHitTestMinimumThreshold
        {
            set { }
        }
    }
}
