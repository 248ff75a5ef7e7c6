/*
 * Shows a trash can's fill level to the player and lets them empty it. It listens to
 * TrashCan.OnChangeFill to update the interaction description and to raise a trash mesh in
 * proportion to the fill. While the can is empty, the mesh is hidden and interaction is disabled.
 * Interacting with a non-empty can spawns a trash bag and then clears the can.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.TrashCanController
{
    [RequireComponent(typeof(TrashCan))]
    public class TrashCanInteract : Interactable
    {
        [SerializeField] private View trashView;
        [SerializeField] private float fullUpDistance = 0.5f;
        [SerializeField] private Trash trashBagPrefab;
        [SerializeField] private Transform trashBagPrefabSpawnPosition;
        
        private Transform _trashTransform;
        private TrashCan _trashCan;
        private InteractionData _interactData;

        private void Awake()
        {
            _trashCan = GetComponent<TrashCan>();
            _trashTransform = trashView.transform;
            _trashCan.OnChangeFill += OnChangedFill;

            // Cached so the description text can be rewritten on every fill change.
            _interactData = GetInteractionData(InteractionType.Interact);

            // Called once so the mesh and description match the current fill before any change
            // event arrives.
            OnChangedFill();
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType.IsInteract() && _trashCan.CurrentFill > 0)
            {
                ClearTrash();
            }
        }

        private void ClearTrash()
        {
            // The bag is spawned before OnClear, whose change event then hides the mesh.
            SpawnTrashBag();

            _trashCan.OnClear();
        }

        private void SpawnTrashBag()
        {
            // The yaw is a random whole number of degrees from 0 to 359, since the int overload of
            // Random.Range excludes its maximum.
            var trashRigidbody = Instantiate(trashBagPrefab, trashBagPrefabSpawnPosition.position ,Quaternion.Euler(new Vector3(0,Random.Range(0, 360),0)))
                .GetComponent<Rigidbody>();

            // forward is a unit vector, so the bag starts moving at 1 unit per second in the
            // direction the spawn point faces.
            trashRigidbody.velocity = trashBagPrefabSpawnPosition.forward;

        }

        private void OnChangedFill()
        {
            if (_trashCan.CurrentFill <= 0)
            {
                InteractionDisabled = true;
                _interactData.Description = "Fill: 0%";
                trashView.Disable();
                return;
            }

            InteractionDisabled = false;
            trashView.Enable();
            _interactData.Description = "Fill: " + (_trashCan.FillAmount * 100f).ToString() + "%";
            // With FillAmount 0.5 and fullUpDistance 0.5, the mesh sits 0.25 above its parent and
            // the description reads "Fill: 50%".
            _trashTransform.localPosition = Vector3.up * (_trashCan.FillAmount * fullUpDistance);
        }
    }
}
