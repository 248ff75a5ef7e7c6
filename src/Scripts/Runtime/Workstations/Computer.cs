/*
 * Workstation that passes itself to the character's office computer module on a plain Interact.
 * That module can then read the camera point's world position and Euler angles through Position
 * and Rotation.
 */
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.OfficeComputer;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.Workstations
{
    public class Computer : Interactable, IComputerPlace
    {
        [SerializeField] private Transform _cameraPoint;
        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType == InteractionType.Interact && character.TryGetModule(out IOfficeComputer officeComputer))
            {
                officeComputer.Inspect(this);
            }
        }

        public Vector3 Position => _cameraPoint.position;
        public Vector3 Rotation => _cameraPoint.eulerAngles;
    }
}
