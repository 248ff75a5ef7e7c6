/*
 * Helpers for a NavMeshAgent: one reads the area mask under the agent, and two build the agent's
 * area mask from area names, where each name that is found sets the bit for its area index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    public static class NavMeshExtensions
    {

        public static string GetCurrentNavMeshArea(this NavMeshAgent agent)
        {
            agent.SamplePathPosition(1, 1000.0f, out var hit);
            // The result is the mask number as decimal text, not an area name.
            return hit.mask.ToString();
        }
        
        public static void SetNavMeshAgentLayers(this NavMeshAgent agent, List<string> layers)
        {
            // For example, names that resolve to areas 0 and 3 give 1 | 8 = 9. Unknown names are
            // skipped with a warning, and an empty list leaves a mask of 0.
            var areaMask = 0;
            for (int i = 0; i < layers.Count; i++)
            {
                var area = NavMesh.GetAreaFromName(layers[i]);
                if (area == -1)
                {
                    Debug.LogWarning("Area '" + layers[i] + "' not found.");
                    continue;
                }

                areaMask |= 1 << area;
            }

            agent.areaMask = areaMask;
        }
        
        public static void UpdateLayer(this NavMeshAgent agent, string layerName)
        {
            var area = NavMesh.GetAreaFromName(layerName);
            if (area == -1)
            {
                Debug.LogWarning("Area '" + layerName + "' not found.");
                return;
            }
            
            // Replaces the whole mask with this single area; an unknown name leaves the agent's
            // mask unchanged.
            agent.areaMask = 1 << area;
        }
    }
}
