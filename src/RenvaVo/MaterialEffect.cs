/*
 * Keeps one effect active at a time. The first effect enabled snapshots each renderer's shared
 * materials; later effects replace the swap without retaking the snapshot; disabling restores the
 * snapshot and discards it. Enabling null acts as disabling.
 */
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// Swaps the materials of an object's renderers for an effect's material (a highlight, a placement
    /// preview) and puts the originals back when the effect is disabled. With no renderers set, it uses
    /// every renderer under the object.
    /// </summary>
    public class MaterialEffect : MonoBehaviour
    {
        [SerializeField]
        private MaterialEffectInfo _defaultEffect;

        [SerializeField]
        private Renderer[] _renderers;

        private Material[][] _originalMaterials;
        private MaterialEffectInfo _activeEffect;

        public void EnableDefaultEffect()
        {
            EnableCustomEffect(_defaultEffect);
        }

        public void EnableCustomEffect(MaterialEffectInfo effect)
        {
            if (effect == null)
            {
                DisableActiveEffect();
                return;
            }

            if (_activeEffect == effect)
            {
                return;
            }

            if (_renderers == null || _renderers.Length == 0)
            {
                // The renderers found are stored, so later calls reuse the same list, including
                // those on inactive children.
                _renderers = GetComponentsInChildren<Renderer>(true);
            }

            // The snapshot is taken only when no effect is active. Switching between effects must
            // keep the true originals, not the previous effect's materials.
            if (_activeEffect == null)
            {
                _originalMaterials = new Material[_renderers.Length][];
                for (int i = 0; i < _renderers.Length; i++)
                {
                    _originalMaterials[i] = _renderers[i] != null ? _renderers[i].sharedMaterials : null;
                }
            }

            for (int i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] == null || _originalMaterials[i] == null)
                {
                    continue;
                }

                // One effect material per original slot keeps the material count. For example, a
                // renderer with 3 materials gets 3 copies of the effect material.
                var materials = new Material[_originalMaterials[i].Length];
                for (int j = 0; j < materials.Length; j++)
                {
                    materials[j] = effect.Material;
                }

                _renderers[i].sharedMaterials = materials;
            }

            _activeEffect = effect;
        }

        public void DisableActiveEffect()
        {
            if (_activeEffect == null)
            {
                return;
            }

            for (int i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null && _originalMaterials[i] != null)
                {
                    // Assigning sharedMaterials puts back the exact original arrays and creates no
                    // per-renderer material instances.
                    _renderers[i].sharedMaterials = _originalMaterials[i];
                }
            }

            _activeEffect = null;
            _originalMaterials = null;
        }
    }
}
