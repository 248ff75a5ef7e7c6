/*
 * Saves and restores the tree of free buildables stacked on this surface. Each level stores two
 * arrays that line up by index: the pieces on a surface, and one nested state for each of those
 * pieces. Saving walks the live surfaces. Loading walks the saved tree, reuses or spawns pieces
 * and recurses into their surfaces. The save system passes the tree as the only member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenvaVo;
using RenvaVo.SaveSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    [RequireComponent(typeof(FreeBuildableSurface), typeof(SaveableObject))]
    public class FreeBuildableSurfaceSave : MonoBehaviour, ISaveableComponent
    {
        public void LoadMembers(object[] members)
        {
            // Any other payload, including an old format, leaves the scene unchanged.
            if(members[0] is not BuildableLevelStates loadedBuildableStates)
                return;

            if (TryGetComponent(out FreeBuildableSurface freeBuildableSurface))
            {
                LoadSaveDataRecursively(loadedBuildableStates, freeBuildableSurface);
            }
        }

        /// <summary>
        /// Buildings[i] and ChildStates[i] describe the same piece. A piece without a surface still
        /// gets an empty child state, whose arrays stay null.
        /// </summary>
        private void CreateSaveDataRecursively(FreeBuildableSurface freeBuildableSurface, BuildableLevelStates currentBuildableState)
        {
            var childCount = freeBuildableSurface.SurfaceBuildables.Count;
            currentBuildableState.ChildStates = new BuildableLevelStates[childCount];
            currentBuildableState.Buildings = new BuildableData[childCount];
            for (var index = 0; index < childCount; index++)
            {
                FreeBuildable freeBuildable = freeBuildableSurface.SurfaceBuildables[index];

                var childState = new BuildableLevelStates();

                var buildableData = new BuildableData()
                {
                    Buildable = freeBuildable.Definition.Id,
                    Position = freeBuildable.transform.position,
                    Rotation = freeBuildable.transform.rotation
                };

                currentBuildableState.Buildings[index] = buildableData;
                currentBuildableState.ChildStates[index] = childState;
                
                if (freeBuildable.BuildableSurface)
                {
                    CreateSaveDataRecursively(freeBuildable.BuildableSurface, childState);
                }
            }
        }

        private void LoadSaveDataRecursively(BuildableLevelStates currentBuildableStates, FreeBuildableSurface freeBuildableSurface)
        {
            // A level whose Buildings is null, such as the child state of a piece with no surface,
            // leaves that surface's pieces untouched.
            if (currentBuildableStates.Buildings != null)
            {
                // The saved tree replaces the pieces the scene holds: one of the saved kind at the
                // saved pose stays, and the others are taken off.
                var held = new List<FreeBuildable>(freeBuildableSurface.SurfaceBuildables);
                for (var index = 0; index < currentBuildableStates.Buildings.Length; index++)
                {
                    BuildableData buildableData = currentBuildableStates.Buildings[index];
                    
                    // Entries whose prefab is not a FreeBuildable are skipped, and any held piece
                    // they might have matched is later removed.
                    if(DataDefinition<BuildableDefinition>.GetWithId(buildableData.Buildable).Prefab is not FreeBuildable freeBuildable)
                        continue;

                    // A held piece counts as the same only if its definition id matches and its
                    // position is exactly equal; any difference spawns a new piece.
                    FreeBuildable instantiatedBuildable = held.FirstOrDefault(x => x.Definition.Id == buildableData.Buildable.Id
                        && x.transform.position == buildableData.Position);
                    held.Remove(instantiatedBuildable);

                    if (!instantiatedBuildable)
                    {
                        // A newly spawned piece is parented under this object and then reparented
                        // to the surface by AddPart.
                        instantiatedBuildable = Instantiate(freeBuildable, buildableData.Position, buildableData.Rotation, transform);
                        freeBuildableSurface.AddPart(instantiatedBuildable);
                    }

                    if (currentBuildableStates.ChildStates != null && instantiatedBuildable.BuildableSurface)
                    {
                        LoadSaveDataRecursively(currentBuildableStates.ChildStates[index], instantiatedBuildable.BuildableSurface);
                    }
                }

                held.ForEach(freeBuildableSurface.RemovePart);
            }
        }

        /// <summary>
        /// Always returns a single-element array. If the surface component is missing, the tree is
        /// empty and has null arrays.
        /// </summary>
        public object[] SaveMembers()
        {
            var modifierTreeState = new BuildableLevelStates();

            if (TryGetComponent(out FreeBuildableSurface freeBuildableSurface))
            {
                CreateSaveDataRecursively(freeBuildableSurface, modifierTreeState);
            }
            
            return new object[] { modifierTreeState };
        }
        
        [Serializable]
        private class BuildableLevelStates
        {
            public BuildableLevelStates[] ChildStates;
            public BuildableData[] Buildings;
        }

        [Serializable]
        private struct BuildableData
        {
            public DataIdReference<BuildableDefinition> Buildable;

            public Vector3 Position;
            public Quaternion Rotation;
        }
    }
}
