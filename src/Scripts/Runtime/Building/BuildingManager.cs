/*
 * Holds the building system's settings: layer masks, layer indices, a default buildable index and
 * the materials used for allowed and denied placement. Each setting is exposed through a read-only
 * property. It also keeps a list of sockets in the scene. Other code adds and removes sockets, and
 * queries them by whether a socket supports a given buildable and how far it is from a point.
 * Structure buildable definitions are looked up the first time they are requested and then cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building;
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building
{
    public sealed class BuildingManager : MonoBehaviour, IBuildingManager, IGameService
    {
        [SerializeField] private LayerMask m_FreePlacementMask;
        [SerializeField] private LayerMask m_FreeBuildableOverlapCheckMask;
        [SerializeField] private LayerMask m_StructureBuildableOverlapCheckMask;
        [SerializeField] private LayerMask m_CharacterMask;
        [SerializeField] private int m_BuildableLayer;
        [SerializeField] private int m_BuildablePreviewLayer;
        
        [SerializeField, Range(0, 1000)] private int m_DefaultCustomBuildableIndex = 3;
        
        [SerializeField] private MaterialEffectInfo m_PlacementAllowedMaterial;
        [SerializeField] private MaterialEffectInfo m_PlacementDeniedMaterial;

        #region Properties

        public MaterialEffectInfo PlacementAllowedMaterialEffect => m_PlacementAllowedMaterial;
        public MaterialEffectInfo PlacementDeniedMaterialEffect => m_PlacementDeniedMaterial;
        public LayerMask FreePlacementMask => m_FreePlacementMask;
        public LayerMask FreeBuildableOverlapCheckMask => m_FreeBuildableOverlapCheckMask;
        public LayerMask StructureBuildableOverlapCheckMask => m_StructureBuildableOverlapCheckMask;
        public LayerMask CharacterLayers => m_CharacterMask;
        public int BuildableLayer => m_BuildableLayer;
        public int BuildablePreviewLayer => m_BuildablePreviewLayer;
        public int DefaultBuildableIndex => m_DefaultCustomBuildableIndex;
        /// <summary>
        /// Fills the static cache on the first read, so every later read returns the same array of
        /// StructureBuildable definitions.
        /// </summary>
        public BuildableDefinition[] CustomBuildingDefinitions
        {
            get
            {
                if (m_SocketBasedDefinitions == null)
                {
                    m_SocketBasedDefinitions = BuildableDefinition.GetAllBuildablesOfType<StructureBuildable>();
                }
                return m_SocketBasedDefinitions;
            }
        }
        #endregion

        /// <summary>
        /// Static, so the cached array is shared by all instances rather than held per manager.
        /// </summary>
        private static BuildableDefinition[] m_SocketBasedDefinitions;
        private List<Socket> _sceneSockets = new List<Socket>();

        #region Custom Buildable Handling

        public void AddSockets(IEnumerable<Socket> sockets)
        {
            // Where runs lazily inside the foreach, so each Contains check also sees sockets added
            // earlier in the same loop. A socket that is already registered, or repeated in the
            // input, is stored only once.
            var socketsToAdd = sockets.Where(socket => !_sceneSockets.Contains(socket));
            foreach (var socket in socketsToAdd)
            {
                _sceneSockets.Add(socket);
            }
        }

        public void RemoveSockets(IEnumerable<Socket> sockets)
        {
            // Only sockets that are currently registered are removed; any other socket in the
            // input is ignored.
            var socketsToRemove = sockets.Where(socket => _sceneSockets.Contains(socket));
            foreach (var socket in socketsToRemove)
            {
                _sceneSockets.Remove(socket);
            }
        }
        
        public IEnumerable<Socket> GetSockets(BuildableDefinition buildableDefinition,  Vector3 fromPosition, float range)
        {
            // The query is deferred: the filter runs when the caller enumerates the result,
            // against the socket list as it is at that moment. The distance test is inclusive, so
            // a socket exactly range units away is returned.
            return _sceneSockets.Where(x =>
                x.SupportsBuildable(buildableDefinition) && Vector3.Distance(x.transform.position, fromPosition) <= range);
        }

        public IEnumerable<Socket> GetActiveAndEnabledSockets(BuildableDefinition buildableDefinition,  Vector3 fromPosition, float range)
        {
            // Same as GetSockets, but also drops sockets whose GameObject is inactive in the
            // hierarchy, which includes sockets under an inactive parent.
            return _sceneSockets.Where(x =>
                x.gameObject.activeInHierarchy && x.SupportsBuildable(buildableDefinition) &&
                Vector3.Distance(x.transform.position, fromPosition) <= range);
        }

        #endregion
    }
}
