// Stand-in for the Unity engine: MaterialPropertyBlock, per-renderer property values laid over the shared materials.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public void SetColor(int nameID, Color value) => _colors[nameID] = value;

        /// <summary>Unity keeps integers as floats in a block, and so does this.</summary>
        public void SetInt(int nameID, int value) => _floats[nameID] = value;

        public void Clear()
        {
            _colors.Clear();
            _floats.Clear();
        }

        internal void CopyFrom(MaterialPropertyBlock source)
        {
            Clear();
            foreach (KeyValuePair<int, Color> pair in source._colors)
            {
                _colors[pair.Key] = pair.Value;
            }

            foreach (KeyValuePair<int, float> pair in source._floats)
            {
                _floats[pair.Key] = pair.Value;
            }
        }
    }
}
