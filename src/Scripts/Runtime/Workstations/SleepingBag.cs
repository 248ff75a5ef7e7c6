/*
 * Sleeping spot that starts sleep on any interaction type by handing itself to the character's
 * sleep handler. The handler reads the camera transform's world position and Euler angles through
 * SleepPosition and SleepRotation.
 */
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Sleep;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.Workstations
{
    public sealed class SleepingBag : Interactable, ISleepingPlace
    {
        [SerializeField] private Transform _sleepCameraPoistion;
        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (character.TryGetModule(out ISleepHandler sleepHandler))
            {
                sleepHandler.Sleep(this);
            }
        }
        /// <summary>
        /// The explicit implementation exposes the component's GameObject through the interface.
        /// </summary>
        GameObject ISleepingPlace.gameObject => gameObject;
        public Vector3 SleepPosition => _sleepCameraPoistion.position;
        public Vector3 SleepRotation => _sleepCameraPoistion.eulerAngles;
    }
}
