using System;
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Controllers.States
{
    /// <summary>
    /// One way of placing pieces, driven by the building controller: it takes the preview piece,
    /// moves it each frame from the character's view, and places it when allowed.
    /// </summary>
    [Serializable]
    public abstract class PlacementState
    {
        [SerializeField, Tooltip("How far from the character a piece can be placed.")]
        protected float m_BuildRange;

        [SerializeField, Tooltip("The largest angle, in degrees, between the view and a placement target.")]
        protected float m_ViewAngleThreshold;

        protected ICharacter Character { get; private set; }

        public abstract Buildable Buildable { get; }

        public abstract bool ContinueBuildingOnPlaced { get; }

        public void Initialize(ICharacter character)
        {
            Character = character;
        }

        public abstract bool TrySetBuildable(Buildable buildable);

        public abstract void UpdatePlacement(float rotationOffset);

        public abstract bool TryPlaceActiveBuildable();
    }
}
