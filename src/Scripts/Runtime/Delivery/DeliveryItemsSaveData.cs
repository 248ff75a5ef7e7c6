/*
 * Serializable form of one delivery line. The item is stored by its definition ID and restored
 * later by looking up that ID.
 */
using RenvaVo.InventorySystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.Delivery
{
    [System.Serializable]
    public struct DeliveryItemsSaveData
    {
        public int ItemID;
        public int ItemAmount;

        public DeliveryItemsSaveData(ItemDefinition itemDefinition, int amount)
        {
            ItemID = itemDefinition.Id;
            ItemAmount = amount;
        }
    }
}
