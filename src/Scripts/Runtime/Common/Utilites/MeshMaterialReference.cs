/*
 * Serializable record binding a renderer, one material slot index and an on/off material pair.
 * SetOn and SetOff swap that slot to the matching material.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites {
  [Serializable]
  public record MeshMaterialReference {
    [SerializeField] private Renderer _renderer;
    [SerializeField] private int      _materialId;
    [SerializeField] private Material _onMaterial;
    [SerializeField] private Material _offMaterial;

    public Renderer Renderer {
      get => _renderer;
      private set => _renderer = value;
    }

    public int MaterialId {
      get => _materialId;
      private set => _materialId = value;
    }

    public Material OnMaterial {
      get => _onMaterial;
      private set => _onMaterial = value;
    }

    public Material OffMaterial {
      get => _offMaterial;
      private set => _offMaterial = value;
    }

    public void SetOn() {
      // Does nothing without a renderer or when the slot is out of range. For example, with two
      // materials a MaterialId of 2 returns early.
      if ( Renderer == null || Renderer.sharedMaterials.Length <= MaterialId ) {
        return;
      }
      // Unity's sharedMaterials getter returns a copy of the array, so changing an element does
      // nothing until the whole array is assigned back.
      var materials = Renderer.sharedMaterials;
      materials[MaterialId]  = OnMaterial;
      Renderer.sharedMaterials = materials;
    }
    public void SetOff() {
      // Same guard and copy-then-assign steps as SetOn, using the off material.
      if ( Renderer == null || Renderer.sharedMaterials.Length <= MaterialId ) {
        return;
      }
      var materials = Renderer.sharedMaterials;
      materials[MaterialId]  = OffMaterial;
      Renderer.sharedMaterials = materials;
    }
    
  }
}
