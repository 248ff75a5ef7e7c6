/*
 * Fixed attachment point for structure buildables. It holds at most one occupant, and a list in
 * its SocketData controls which definitions it accepts. It builds its own trigger sphere on
 * demand, so it can be switched on and off. SetBuildable records the occupant, toggles that
 * trigger and raises OnBuild or OnRemove. The hologram manager reads CanBuild and SocketBuildable
 * to decide whether a preview should stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class Socket : MonoBehaviour
    {
        /// <summary>
        /// When false, the socket refuses every buildable and loses any hologram preview on it.
        /// </summary>
        public bool CanBuild { get; set; } = true;

        [SerializeField]
        private SocketData _socketData;
        
        public System.Action OnBuild;
        public System.Action OnRemove;

        public Vector3 Position => transform.position;
        public Quaternion Rotation => transform.rotation;
        public SocketsStructure SocketsStructure
        {
            get
            {
                if (_socketsStructure == null)
                    _socketsStructure = GetComponentInParent<SocketsStructure>();

                return _socketsStructure;
            }
        }
        public StructureBuildable SocketBuildable { get; private set; }


        private SphereCollider _collider;
        private SocketsStructure _socketsStructure;
        
        /// <summary>
        /// Adds a trigger SphereCollider the first time it is read. The radius comes from
        /// SocketData and is then fixed.
        /// </summary>
        public Collider Collider
        {
            get
            {
                if (_collider != null) 
                    return _collider;
                
                _collider = gameObject.AddComponent<SphereCollider>();
                
                _collider.isTrigger = true;
                _collider.radius = _socketData.Radius;

                return _collider;
            }
        }

        public void Enable()
        {
            // An occupied socket keeps its trigger off.
            if(SocketBuildable)
                return;
            
            Collider.enabled = true;
        }

        public void Disable()
        {
            Collider.enabled = false;
        }

        /// <summary>
        /// A non-null buildable occupies the socket, even if one is already there, and fires
        /// OnBuild. Null clears an occupied socket and fires OnRemove. Null on an empty socket does
        /// nothing.
        /// </summary>
        public void SetBuildable(StructureBuildable buildable)
        {
            if (SocketBuildable != null && buildable == null)
            {
                SocketBuildable = buildable;
                Enable();
                OnRemove?.Invoke();
            }
            else if(buildable != null)
            {
                SocketBuildable = buildable;
                Disable();    
                OnBuild?.Invoke();
            }
        }

        /// <summary>
        /// True only when the socket is open, empty and lists the definition.
        /// </summary>
        public bool SupportsBuildable(StructureBuildable buildable)
        {
            return CanBuild && SocketBuildable == null && _socketData.BuildableDefinitions.Any(x => x.Def == buildable.Definition);
        }
        
        public bool SupportsBuildable(BuildableDefinition buildable)
        {
            return CanBuild && SocketBuildable == null && _socketData.BuildableDefinitions.Any(x => x.Def == buildable);
        }
    }

    [Serializable]
    public class SocketData
    {
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public List<DataIdReference<BuildableDefinition>> BuildableDefinitions;

        /// <summary>
        /// Trigger radius in world units, applied when the collider is first created.
        /// </summary>
        public float Radius = 1f;
    }
}
