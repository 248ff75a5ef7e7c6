/*
 * Picks one random color at start and gives it to every listed renderer, along with the serialized
 * material index. The values go through a MaterialPropertyBlock, so the shared material asset
 * itself is not modified.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common
{
    public class ColorSetter : MonoBehaviour
    {
        /// <summary>
        /// Shader property IDs are resolved once for the type, so each write to the block skips the
        /// string lookup.
        /// </summary>
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MaterialIndex = Shader.PropertyToID("_MaterialIndex");

        [SerializeField] private int materialIndex;
        [SerializeField] private Renderer[] renderer;
        
        void Start()
        {
            var color = new Color(Random.value, Random.value, Random.value);
            
            foreach (Renderer materialHolder in renderer)
            {
                SetMaterials(materialHolder, color);
            }
        }

        void SetMaterials(Renderer renderer, Color color)
        {
            var propertyBlock = new MaterialPropertyBlock();

            propertyBlock.SetColor(ColorId, color);
            propertyBlock.SetInt(MaterialIndex, materialIndex);
            renderer.SetPropertyBlock(propertyBlock);
        }
    }
}
