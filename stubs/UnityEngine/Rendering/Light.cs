// Stand-in for the Unity engine: Light, which holds its colour and lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color => m_Color;
    }
}
