/*
 * Input shortcuts that grant items. Pressing a container's key runs Equip on each of its entries,
 * which adds Quantity separate one-count items to the local player's inventory. A middle mouse
 * click adds 5000 currency through the service locator's currency manager.
 */
using System;
using System.Collections.Generic;
using _Project.Scripts.Runtime.CurrencySystem;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;
using ServiceLocator = _Project.Scripts.Runtime.LocatorServices.ServiceLocator;

namespace _Project.Scripts.Runtime
{
    public class FastEquipment : MonoBehaviour
    {
        [SerializeField] 
        private List<FastEquipItemsContainer> _fastEquipItemsContainers = new List<FastEquipItemsContainer>();
        
        private void Update()
        {
            // Every container is checked each frame, so two containers sharing a key both fire on
            // one press.
            foreach (var container in _fastEquipItemsContainers)
            {
                if (Input.GetKeyDown(container.keyCode))
                {
                    container.items.ForEach(x => x.Equip());
                }
            }

            if (Input.GetMouseButtonDown(2))
            {
                ServiceLocator.Get<ICurrencyManager>().AddCurrency(5000);
            }
        }
    }

    [Serializable]
    public class FastItemEquip
    {
        [DataReferenceDetails(HasAssetReference = true,HasIcon = true)]
        public DataIdReference<ItemDefinition> Item;
        public int Quantity;

        public void Equip()
        {
            // A Quantity of 3 adds three separate items of stack count 1; zero or a negative value
            // adds nothing.
            for (int i = 0; i < Quantity; i++)
            {
                Player.LocalPlayer.Inventory.AddItem(new Item(Item.Def,1));
            }
        }
    }
    [Serializable]
    public class FastEquipItemsContainer
    {
        public KeyCode keyCode;
        public List<FastItemEquip> items = new List<FastItemEquip>();
    }
    
}
