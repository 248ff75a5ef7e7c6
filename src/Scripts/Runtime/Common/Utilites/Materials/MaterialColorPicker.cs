/*
 * Puts one material into a chosen slot on each listed renderer. Entries with no renderer, or with
 * a slot index past the renderer's material count, are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites.Materials
{
    public class MaterialColorPicker : MonoBehaviour
    {
        [SerializeField] private List<MeshData> _meshDataArray;
        public void SetVehicleMaterial(Material material)
        {
            foreach (var data in _meshDataArray)
            {
                if (data.meshRenderer == null)
                    continue;

                // Renderer.materials returns a copy of the array, so the edited array must be
                // assigned back for the change to take effect.
                Material[] materials = data.meshRenderer.materials;

                if (data.materialID < materials.Length)
                {
                    materials[data.materialID] = material;
                    data.meshRenderer.materials = materials;
                }
            }
        }
        
        [Serializable]
        public class MeshData
        {
            public MeshRenderer meshRenderer;
            public int materialID;
        }
    }
}
