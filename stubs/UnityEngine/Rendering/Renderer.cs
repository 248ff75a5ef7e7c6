// Stand-in for the Unity engine: Renderer, which holds its materials and property block and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private readonly HashSet<Material> _instances = new HashSet<Material>();
        [NonSerialized] private readonly MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }

                m_Materials[0] = value;
            }
        }

        /// <summary>A copy of the slots; assigning an array sets them all.</summary>
        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        /// <summary>The first slot, made this renderer's own copy on first read, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }

                m_Materials[0] = Instance(m_Materials[0]);
                return m_Materials[0];
            }
            set => sharedMaterial = value;
        }

        /// <summary>Every slot made this renderer's own copy on first read; the array is a copy.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    m_Materials[i] = Instance(m_Materials[i]);
                }

                return (Material[])m_Materials.Clone();
            }
            set => sharedMaterials = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                _propertyBlock.Clear();
                return;
            }

            _propertyBlock.CopyFrom(properties);
        }

        private Material Instance(Material shared)
        {
            if (shared == null || _instances.Contains(shared))
            {
                return shared;
            }

            var instance = new Material(shared) { name = shared.name + " (Instance)" };
            _instances.Add(instance);
            return instance;
        }
    }
}
