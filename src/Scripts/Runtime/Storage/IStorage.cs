using System.Collections.Generic;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using Template.Scripts.LocatorServices;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Storage
{
    /// <summary>
    /// The scene-wide storage: its containers, the weight check and limit, and adding items.
    /// </summary>
    public interface IStorage : IGameService
    {
        IReadOnlyList<IItemContainer> Containers { get; }
        event UnityAction StorageChanged;
        IItemContainer GetContainerByName(string containerName);
        bool CheckWeight(IEnumerable<IItem> items);
        void UpdateWeight(int weight);
        int AddItem(IItem item);
    }
}
