// Stand-in for the Unity engine: NavMesh, its area names and the areas the scene marks on the walkable floor.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        private static readonly List<string> Areas = new List<string> { "Walkable", "Not Walkable", "Jump" };
        private static readonly List<(Bounds volume, int area)> Volumes = new List<(Bounds, int)>();

        static NavMesh()
        {
            EngineLoop.SceneReset += Volumes.Clear;
        }

        /// <summary>
        /// The index of the named area: Walkable 0, Not Walkable 1, Jump 2; any other name is given the next
        /// index the first time it is asked for and keeps it for the rest of the run (up to 31, then -1).
        /// </summary>
        public static int GetAreaFromName(string areaName)
        {
            if (string.IsNullOrEmpty(areaName))
            {
                return -1;
            }

            int index = Areas.IndexOf(areaName);
            if (index >= 0)
            {
                return index;
            }

            if (Areas.Count >= 32)
            {
                return -1;
            }

            Areas.Add(areaName);
            return Areas.Count - 1;
        }

        /// <summary>
        /// Stand-in only: marks a box of the floor as the given area, as a modifier volume baked into the scene's
        /// NavMesh would. A later volume wins where volumes overlap; the rest of the floor is Walkable.
        /// The marks go with the scene.
        /// </summary>
        public static void AddAreaVolume(Bounds volume, int area)
        {
            if (area < 0 || area > 31)
            {
                throw new ArgumentOutOfRangeException(nameof(area));
            }

            Volumes.Add((volume, area));
        }

        internal static int AreaAt(Vector3 position)
        {
            for (int i = Volumes.Count - 1; i >= 0; i--)
            {
                if (Volumes[i].volume.Contains(position))
                {
                    return Volumes[i].area;
                }
            }

            return 0;
        }
    }
}
