// Stand-in for the Unity engine: LayerMask, a set of the 32 layers, and the project's layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] Names = CreateBuiltInNames();

        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>
        /// The index of the named layer. Unity's built-in layers keep their indices; any other name is given
        /// the next free index from 6 the first time it is asked for, and keeps it for the rest of the run.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }

            int index = Array.IndexOf(Names, layerName);
            if (index >= 0)
            {
                return index;
            }

            for (int i = 6; i < Names.Length; i++)
            {
                if (Names[i] == null)
                {
                    Names[i] = layerName;
                    return i;
                }
            }

            return -1;
        }

        private static string[] CreateBuiltInNames()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }
}
