/*
 * An asset that lists, per named item container, the generators whose items seed an inventory.
 * AddItemsToInventory finds each container by name in the given inventory and adds one generated
 * item per generator entry.
 */
using System;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using UnityEngine;

[CreateAssetMenu(menuName = "RenvaVo/Items/Startup Items", order = 10)]
public class InventoryStartupItemsInfo : ScriptableObject
{
    [Serializable]
    public class ItemContainerStartupItems
    {
        public string Name;
        public ItemGenerator[] StartupItems;
    }
    
    [SerializeField]
    private ItemContainerStartupItems[] m_ItemContainersStartupItems;

    public void AddItemsToInventory(IInventory inventory)
    {
        foreach (var itemContainerStartup in m_ItemContainersStartupItems)
        {
            IItemContainer container = 
                InventoryUtility.GetContainerWithName(inventory, itemContainerStartup.Name);

            // An entry naming a container the inventory lacks is skipped without error.
            if (container == null)
                continue;

            foreach (var startupItem in itemContainerStartup.StartupItems)
            {
                container.AddItem(startupItem.GenerateItem());
            }
        }
    }
}
