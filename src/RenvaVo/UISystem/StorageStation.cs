using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// A storage workstation: an item container of its own, made from its generator when the station wakes.
    /// </summary>
    public class StorageStation : MonoBehaviour
    {
        [SerializeField]
        private ContainerGenerator _container;

        public IItemContainer ItemContainer { get; private set; }

        private void Awake()
        {
            ItemContainer = _container.GenerateContainer();
        }
    }
}
