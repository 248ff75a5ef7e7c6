using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo
{
    /// <summary>
    /// The player's character and the local player of the scene. Its modules are the components on its object or
    /// its children, inactive ones included; its inventory is the module that is an IInventory.
    /// </summary>
    public class Player : MonoBehaviour, ICharacter
    {
        [SerializeField]
        private Transform _viewTransform;

        public static Player LocalPlayer { get; private set; }

        /// <summary>
        /// Raised with the new local player when one wakes, and with null when it is destroyed.
        /// </summary>
        public static event UnityAction<Player> LocalPlayerChanged;

        public Transform ViewTransform => _viewTransform;

        public IInventory Inventory => GetModule<IInventory>();

        public T GetModule<T>()
        {
            return GetComponentInChildren<T>(true);
        }

        public void GetModule<T>(out T module)
        {
            module = GetModule<T>();
        }

        public bool TryGetModule<T>(out T module)
        {
            module = GetModule<T>();
            return module != null;
        }

        private void Awake()
        {
            LocalPlayer = this;
            LocalPlayerChanged?.Invoke(this);
        }

        private void OnDestroy()
        {
            if (LocalPlayer == this)
            {
                LocalPlayer = null;
                LocalPlayerChanged?.Invoke(null);
            }
        }
    }
}
