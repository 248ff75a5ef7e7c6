/*
 * A palette asset that holds a base material and a list of colors. On first use, it builds one
 * instanced copy of the material per color, and it can pick a random color from the palette.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.Vehicles
{
    [CreateAssetMenu(fileName = "VehiclePalette", menuName = "Configs/Traffic/VehicleColor")]
    public class VehicleColorPalette : ScriptableObject
    {
        public Material BasicMaterial;
        public List<Color> Palette = new List<Color>();
        
        private Dictionary<Color, Material> _colorToMaterialDictionary {get; set; }

        public Material GetMaterialInstance(Color color)
        {
            if (_colorToMaterialDictionary == null)
            {
                CreateMaterialsInstance();
            }
            // The cache is built only once, on the first call. A color that is not in Palette at
            // that time throws KeyNotFoundException. Later edits to Palette take effect only after
            // CreateMaterialsInstance runs again.
            return _colorToMaterialDictionary[color];
        }

        public void CreateMaterialsInstance()
        {
            _colorToMaterialDictionary = new Dictionary<Color, Material>();
            foreach (var color in Palette)
            {
                var materialInstance = new Material(BasicMaterial);
                materialInstance.enableInstancing = true;
                materialInstance.color = color;
                // If Palette contains a color twice, the later entry overwrites the earlier one,
                // so both map to one material.
                _colorToMaterialDictionary[color] = materialInstance;
            }
        }

        public Color GetRandom()
        {
            // Palette must not be empty: with a Count of 0 the range returns 0, and indexing the
            // list then fails. Colors returned here are always keys of the material cache.
            return Palette[UnityEngine.Random.Range(0, Palette.Count)];
        }
    }
}
