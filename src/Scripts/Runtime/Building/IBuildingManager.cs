/*
 * Game service that holds building settings (placement material effects, physics layer masks,
 * layer indices and buildable definitions) and keeps a socket registry that is queried by
 * definition, position and range.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building
{

    public interface IBuildingManager : IGameService
    {
        MaterialEffectInfo PlacementAllowedMaterialEffect { get; }
        MaterialEffectInfo PlacementDeniedMaterialEffect { get; }
        LayerMask FreePlacementMask { get; }
        LayerMask FreeBuildableOverlapCheckMask { get; }
        LayerMask StructureBuildableOverlapCheckMask { get; }
        LayerMask CharacterLayers { get; }
        /// <summary>
        /// These are single layer indices, unlike the LayerMask bitmasks above; the LayerMask for
        /// one layer index n is 1 &lt;&lt; n.
        /// </summary>
        int BuildableLayer { get; }
        int BuildablePreviewLayer { get; }
        int DefaultBuildableIndex { get; }
        BuildableDefinition[] CustomBuildingDefinitions { get; }
        void AddSockets(IEnumerable<Socket> sockets);
        void RemoveSockets(IEnumerable<Socket> sockets);
        IEnumerable<Socket> GetSockets(BuildableDefinition buildableDefinition, Vector3 fromPosition, float range);
        /// <summary>
        /// Named as the variant of GetSockets that returns only sockets that are both active and
        /// enabled.
        /// </summary>
        IEnumerable<Socket> GetActiveAndEnabledSockets(BuildableDefinition buildableDefinition, Vector3 fromPosition,
            float range);
    }
}
