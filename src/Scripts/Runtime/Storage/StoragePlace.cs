/*
 * Interactable that starts storage inspection: an Interact-type interaction by a character that
 * has an IStorageHandler module calls that module's Inspect, and every other case is ignored.
 */
using _Project.Scripts.Runtime.Interaction;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Input;

namespace _Project.Scripts.Runtime.Storage
{
    public class StoragePlace : Interactable, IStoragePlace
    {
        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType == InteractionType.Interact 
                && character.TryGetModule(out IStorageHandler storageHandler))
            {
                storageHandler.Inspect();
            }
        }
    }
}
