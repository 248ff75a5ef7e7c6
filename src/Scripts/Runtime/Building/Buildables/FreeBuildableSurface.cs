/*
 * Surface on a free buildable or in the scene that other free buildables attach to. It keeps the
 * list of attached pieces and reparents them under itself. Its collider is toggled to accept or
 * refuse builds. Which definitions it accepts comes from a FreeBuildableSurfaceData asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class FreeBuildableSurface : BuildableStructure
    {
        [SerializeField]
        private FreeBuildableSurfaceData _surfaceData;
        private Collider _collider;

        public Quaternion SnapRotation => transform.rotation;

        public Vector3 UpDirection => transform.up;

        /// <summary>
        /// Looked up lazily on first access and cached. Turning it off hides the surface from the
        /// placement raycasts that look for this component.
        /// </summary>
        public Collider Collider
        {
            get
            {
                if (_collider == null)
                    _collider = GetComponent<Collider>();

                return _collider;
            }
        }

        public List<FreeBuildable> SurfaceBuildables { get; private set; } = new List<FreeBuildable>();

        public override void EnableBuild()
        {
            Collider.enabled = true;
        }

        public override void DisableBuild()
        {
            Collider.enabled = false;
        }
        
        /// <summary>
        /// True only when the buildable's definition appears in the data asset's list.
        /// </summary>
        public bool CanBuild(Buildable buildable)
        {
            return _surfaceData.BuildableDefinitions.Any(x => x.Def == buildable.Definition);
        }

        /// <summary>
        /// The piece is destroyed even when it is not in SurfaceBuildables; its modifiers are
        /// removed first.
        /// </summary>
        public void RemovePart(FreeBuildable buildable)
        {
            if (SurfaceBuildables.Contains(buildable))
            {
                SurfaceBuildables.Remove(buildable);
            }
                
            buildable.RemoveModifiers();
            Destroy(buildable.gameObject);
        }
        
        /// <summary>
        /// Adds without a duplicate check, then reparents the piece, records this surface as its
        /// parent and applies its modifiers.
        /// </summary>
        public void AddPart(FreeBuildable buildable)
        {
            SurfaceBuildables.Add(buildable);   
            buildable.transform.SetParent(transform);
            buildable.ParentBuildableSurface = this;
            buildable.AddModifiers();
        }
    }
}
