/*
 * Buildable that is placed freely on surfaces instead of into sockets. It may carry its own
 * FreeBuildableSurface, so pieces can stack into a tree. OnCreated puts it in the preview state
 * and OnBuilt makes it solid. CheckRayCasts lets placement require that configured rays each land
 * on a surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class FreeBuildable : Buildable
    {
        [SerializeField]
        private List<RayCastCheckFreeBuildable> _checkRayCasts = new List<RayCastCheckFreeBuildable>();
        /// <summary>
        /// The surface this piece sits on. It is set by FreeBuildableSurface.AddPart and used to
        /// detach the piece when it is dismounted.
        /// </summary>
        public FreeBuildableSurface ParentBuildableSurface { get; set; }
        public FreeBuildableSurface BuildableSurface { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // GetComponentInChildren also searches this object itself, so the surface may sit on
            // the same object or on a child.
            BuildableSurface = GetComponentInChildren<FreeBuildableSurface>();
        }

        /// <summary>
        /// Preview state: colliders are off and the piece's own surface is disabled, so the
        /// unplaced preview cannot block or accept other pieces. It also uses the preview layer and
        /// the allowed-placement material.
        /// </summary>
        public override void OnCreated(bool playEffects = true)
        {
            EnableColliders(false);

            if (BuildableSurface)
                BuildableSurface.DisableBuild();
            
            gameObject.SetLayerRecursively(ServiceLocator.Get<IBuildingManager>().BuildablePreviewLayer);
            MaterialEffect.EnableCustomEffect(ServiceLocator.Get<IBuildingManager>().PlacementAllowedMaterialEffect);
        }

        /// <summary>
        /// Undoes every step of OnCreated, in reverse. Build effects play only when playEffects is
        /// true.
        /// </summary>
        public override void OnBuilt(bool playEffects = true)
        {
            if (BuildableSurface)
                BuildableSurface.EnableBuild();
            
            EnableColliders(true);

            gameObject.SetLayerRecursively(ServiceLocator.Get<IBuildingManager>().BuildableLayer);
            
            MaterialEffect.DisableActiveEffect();
            if (playEffects) 
                DoBuildEffects();
        }

        /// <summary>
        /// True when there are no rays. Otherwise every ray must hit something, and the first
        /// collider it hits must carry a FreeBuildableSurface.
        /// </summary>
        public bool CheckRayCasts()
        {
            return _checkRayCasts.Count == 0 || 
                   _checkRayCasts.All(rayCastCheckFreeBuildable => rayCastCheckFreeBuildable.Check());
        }

        private void OnDrawGizmos()
        {
            _checkRayCasts.ForEach(x=> x.OnDrawGizmos());    
        }

        [Serializable]
        public class RayCastCheckFreeBuildable
        {
            [SerializeField]
            private Transform origin;

            [SerializeField]
            private float length;

            [SerializeField]
            private LayerMask layerMask;
            public bool Check()
            {
                return Physics.Raycast(new Ray(origin.position, origin.forward), out var raycastHit, length, layerMask) &&
                       raycastHit.collider.TryGetComponent(out FreeBuildableSurface _);
            }

            public void OnDrawGizmos()
            {
                // Check reads origin, so entries without an assigned origin are skipped and not
                // drawn.
                if (!origin)
                    return;
                
                // Green when the ray currently passes its check, red when it fails, drawn over the
                // full ray length.
                Gizmos.color = Check() ? Color.green : Color.red;
                Gizmos.DrawLine(origin.position, origin.position + origin.forward * length);
            }
        }
    }
}
