/*
 * Drops a given prefab from the character's view through an ObjectDropper built when the behaviour
 * enables, using the inspector mask for obstacles.
 */
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Weldable.Utils
{
    public class DropHolder : CharacterBehaviour
    {
        [SerializeField]
        private LayerMask _dropObstacleMask = -5;

        [SerializeField]
        private ObjectDropper.DropSettings _dropSettings;

        private ObjectDropper _dropper;

        protected override void OnBehaviourEnabled()
        {
            _dropper = new ObjectDropper(Character, Character.ViewTransform, _dropObstacleMask);
        }

        public void DropObject(GameObject prefab)
        {
            var characterMovement = Character.GetModule<IMovementController>();
            // Crouching halves the drop duration to half a second; any other movement state uses
            // one second.
            float dropDuration = 
                characterMovement.ActiveState == MovementStateType.Crouch ? 0.5f : 1;

            _dropper.DropObject(_dropSettings, prefab,dropDuration);
        }
    }
}
