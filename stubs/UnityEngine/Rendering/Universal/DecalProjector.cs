// Stand-in for the Unity engine's Universal Render Pipeline: DecalProjector, which holds the decal's material and projects nothing.
namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : MonoBehaviour
    {
        [SerializeField] private Material m_Material;

        public Material material
        {
            set => m_Material = value;
        }
    }
}
