/*
 * Shows the trash removal price with a dollar suffix and enables the remove button only while the
 * removal manager allows removal. It refreshes on wake, on enable and after each removal.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrashSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public class GarbageRemovable : MonoBehaviour
    {
        [SerializeField]
        private Button _removeButton;
        [SerializeField]
        private TextMeshProUGUI _price;

        private IRemoveTrashManager _removeTrashManager;

        private void Awake()
        {
            _removeTrashManager = ServiceLocator.Get<IRemoveTrashManager>();
            UpdateDetails();
        }

        private void OnEnable()
        {
            UpdateDetails();
        }

        private void UpdateDetails()
        {
            _removeButton.interactable = _removeTrashManager.CanRemoveTrash();
            _price.text = _removeTrashManager.Price + "$";
        }


        public void _Remove()
        {
            // Refreshing right after starting removal makes the button and price reflect the
            // manager's new state.
            _removeTrashManager.StartRemovingTrash();
            UpdateDetails();
        }
    }
}
