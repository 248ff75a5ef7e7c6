// Stand-in for the Unity engine: Light, which holds its colour and lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
