using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// A material effect: the material that replaces every material of the affected renderers.
    /// </summary>
    public class MaterialEffectInfo : ScriptableObject
    {
        [SerializeField]
        private Material _material;

        public Material Material => _material;
    }
}
