/*
 * Shows pooled hologram previews on every nearby socket that can take the buildable currently
 * being placed. EnableHologram picks the definition and the pivot to measure from. Each Update
 * then first releases holograms whose socket no longer qualifies and then spawns holograms on
 * newly reported sockets. DisableHologram returns everything to the pool and stops the per-frame
 * work. Three lists share the state: the active socket-hologram links, the sockets already
 * covered, and a scratch buffer for the links dropped this frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.Pool;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class BuildableHologramManager : MonoBehaviour, IBuildableHologramManager, IGameService
    {
        private List<Socket> _usedSockets = new List<Socket>();
        /// <summary>
        /// Scratch buffer, refilled each frame, so links can be removed from _activeHolograms
        /// without changing that list while it is being enumerated.
        /// </summary>
        private List<HologramSocketLink> _hologramDisabledLink = new List<HologramSocketLink>();
        private List<HologramSocketLink> _activeHolograms = new List<HologramSocketLink>();

        [SerializeField]
        private float _range;
        
        [SerializeField]
        private List<HologramObjectData> _hologramData;

        private Dictionary<BuildableDefinition, ObjectPool<BuildingHologram>> _pool;

        private IBuildingManager _buildingManager;

        private bool _activeCheck;
        private Transform _activePivot;
        private BuildableDefinition _activeBuildableDefinition;
        
        /// <summary>
        /// Builds one pool per configured definition. Instances are parented under this manager,
        /// activated on Get and deactivated on Release. If two entries name the same definition,
        /// the later entry replaces the earlier pool.
        /// </summary>
        private void Awake()
        {
            _buildingManager = ServiceLocator.Get<IBuildingManager>();
            
            _pool = new Dictionary<BuildableDefinition, ObjectPool<BuildingHologram>>();
            
            foreach (var hologramObjectData in _hologramData)
            {
                _pool[hologramObjectData.BuildableDefinition.Def] = new ObjectPool<BuildingHologram>(
                    () =>
                        Instantiate(hologramObjectData.Prefab, transform, true),
                    (instance) => 
                        instance.gameObject.SetActive(true),
                    (instance) =>
                        instance.gameObject.SetActive(false)
                );
            }
        }

        public void EnableHologram(BuildableDefinition buildableDefinition, Transform pivot)
        {
            // Definitions with no configured hologram are ignored, and any current preview is left
            // running.
            if (!_pool.ContainsKey(buildableDefinition))
                return;

            // Holograms are always released into the pool of the current active definition, so
            // switching definitions must release them all before the key changes.
            if (_activeBuildableDefinition != buildableDefinition)
                DisableHologram();

            _activeBuildableDefinition = buildableDefinition;
            _activePivot = pivot;

            _activeCheck = true;
        }

        private void Update()
        {
            if(!_activeCheck)
                return;
            
            // Stale links are released before the enable pass, so a socket dropped this frame is
            // no longer marked used and can be filled again if the query still returns it.
            CheckToDisable();

            CheckToEnable();
        }

        private void CheckToDisable()
        {
            _hologramDisabledLink.Clear();
            _hologramDisabledLink.AddRange(_activeHolograms.Where(x => x.CheckToDisable(_activePivot, _range)));

            foreach (HologramSocketLink hologramSocketLink in _hologramDisabledLink)
            {
                _pool[_activeBuildableDefinition].Release(hologramSocketLink.Hologram);
                _usedSockets.Remove(hologramSocketLink.Socket);
                _activeHolograms.Remove(hologramSocketLink);
            }
        }

        private void CheckToEnable()
        {
            // Sockets already in _usedSockets keep their existing hologram. Only new ones take an
            // instance from the pool and are placed at the socket's pose.
            var sockets = _buildingManager.GetActiveAndEnabledSockets(_activeBuildableDefinition, _activePivot.position, _range);

            foreach (Socket socket in sockets)
            {
                if (_usedSockets.Contains(socket))
                    continue;

                var hologram = _pool[_activeBuildableDefinition].Get();

                hologram.transform.position = socket.Position;
                hologram.transform.rotation = socket.Rotation;
                
                HologramSocketLink hologramSocketLink = new HologramSocketLink(hologram, socket);
                
                _activeHolograms.Add(hologramSocketLink);
                _usedSockets.Add(socket);
            }
        }

        public void DisableHologram()
        {
            // Does nothing when no preview is active. Otherwise it releases every hologram, clears
            // the tracking lists and stops Update from doing any work.
            if(!_activeCheck)
                return;
            
            foreach (HologramSocketLink hologramSocketLink in _activeHolograms)
            {
                _pool[_activeBuildableDefinition].Release(hologramSocketLink.Hologram);
            }
            
           _activeHolograms.Clear();
           _usedSockets.Clear();

           _activePivot = null;
           _activeBuildableDefinition = null;
           
            _activeCheck = false;
        }
    }

    [Serializable]
    public class HologramObjectData
    {
        /// <summary>
        /// Hologram prefab spawned into the pool for the referenced definition.
        /// </summary>
        public BuildingHologram Prefab;
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public DataIdReference<BuildableDefinition> BuildableDefinition = new DataIdReference<BuildableDefinition>(0);
    }

    public class HologramSocketLink
    {
        public BuildingHologram Hologram { get; private set; }
        public Socket Socket { get; private set; }

        public HologramSocketLink(BuildingHologram hologram, Socket socket)
        {
            Hologram = hologram;
            Socket = socket;
        }

        /// <summary>
        /// True when the socket has been destroyed or deactivated, is blocked, is already occupied,
        /// or lies beyond range. For example, with a range of 5 and the pivot 6 units away, the
        /// hologram is released.
        /// </summary>
        public bool CheckToDisable(Transform pivot, float range)
        {
            return Socket == null || !Socket.isActiveAndEnabled  || 
                   !Socket.CanBuild || Socket.SocketBuildable ||
                   Vector3.Distance(pivot.position, Socket.transform.position) > range;
        }
    }
}
