/*
 * Places free pieces on surfaces hit by the view's ray. UpdatePlacement finds the surface, poses
 * the piece and sets _placementAllowed. TryPlaceActiveBuildable then relies on that flag and on
 * the surface found in the same update.
 */
using System;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Controllers.States
{
    /// <summary>
    /// Placement state for free pieces: the piece stands where the view's ray meets a surface in range that
    /// accepts it, turned to the surface, and may be placed where its ray checks pass and it overlaps nothing.
    /// </summary>
    [Serializable]
    public class FreePlacementState : PlacementState
    {
        private FreeBuildable _buildable;
        private FreeBuildableSurface _surface;
        private bool _placementAllowed;

        public override Buildable Buildable => _buildable;

        public override bool ContinueBuildingOnPlaced => true;

        public override bool TrySetBuildable(Buildable buildable)
        {
            // Any other kind of piece, or null, leaves the state empty and returns false.
            _buildable = buildable as FreeBuildable;
            _surface = null;
            _placementAllowed = false;
            return _buildable != null;
        }

        public override void UpdatePlacement(float rotationOffset)
        {
            var buildingManager = ServiceLocator.Get<IBuildingManager>();
            var view = Character.ViewTransform;
            _surface = null;
            // Trigger colliders are ignored, and the hit collider itself must carry the surface
            // component and accept the piece; otherwise the preview is hidden.
            if (Physics.Raycast(new Ray(view.position, view.forward), out var hit, m_BuildRange, buildingManager.FreePlacementMask,
                    QueryTriggerInteraction.Ignore) && hit.collider.TryGetComponent(out FreeBuildableSurface surface) &&
                surface.CanBuild(_buildable))
            {
                _surface = surface;
            }

            _buildable.gameObject.SetActive(_surface != null);
            if (_surface == null)
            {
                _placementAllowed = false;
                return;
            }

            // The snap rotation is turned by rotationOffset degrees about the surface's up
            // direction; an offset of 90 gives a quarter turn around it.
            _buildable.transform.SetPositionAndRotation(hit.point,
                Quaternion.AngleAxis(rotationOffset, _surface.UpDirection) * _surface.SnapRotation);
            var bounds = _buildable.Bounds;
            // Both the piece's own ray checks and a box overlap against the free-piece mask must
            // pass. The box uses the piece's rotation because the Bounds extents lie along the
            // piece's own axes.
            _placementAllowed = _buildable.CheckRayCasts() && !Physics.CheckBox(bounds.center, bounds.extents,
                _buildable.transform.rotation, buildingManager.FreeBuildableOverlapCheckMask);
            _buildable.MaterialEffect.EnableCustomEffect(_placementAllowed
                ? buildingManager.PlacementAllowedMaterialEffect
                : buildingManager.PlacementDeniedMaterialEffect);
        }

        public override bool TryPlaceActiveBuildable()
        {
            // _placementAllowed is false whenever no surface was found, so _surface is set past
            // this check.
            if (!_placementAllowed)
            {
                return false;
            }

            _surface.AddPart(_buildable);
            _buildable.OnBuilt(true);
            return true;
        }
    }
}
