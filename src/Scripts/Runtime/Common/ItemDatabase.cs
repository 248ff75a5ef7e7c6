/*
 * Maps between item, purchasable and buildable definitions through a serialized list of slots,
 * where each slot ties up to three references together. Every lookup scans the list with
 * FirstOrDefault and takes the first slot whose matching reference equals the given definition. It
 * returns false with a null out value when no slot matches or when the wanted reference in that
 * slot is empty. Duplicate entries therefore resolve to the earliest slot in the list.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Shop;
using RenvaVo;
using RenvaVo.InventorySystem;
using Template.Scripts.LocatorServices;
using UnityEngine;


namespace _Project.Scripts.Runtime.Common
{
    public class ItemDatabase : MonoBehaviour, IItemDataBase, IGameService
    {
        [SerializeField] private List<ItemDatabaseSlot> _databaseSlot = new List<ItemDatabaseSlot>();
        /// <summary>
        /// Looks up a buildable from an item. It succeeds only when the first slot whose item
        /// matches also has a buildable set.
        /// </summary>
        public bool TryGetBuildableDefinition(ItemDefinition itemDefinition, out BuildableDefinition buildableDefinition)
        {
            var databaseSlot = _databaseSlot.FirstOrDefault(x => x.ItemDefinition == itemDefinition);

            if (databaseSlot != null)
            {
                if (databaseSlot.BuildableDefinition.IsNull == false)
                {
                    buildableDefinition = databaseSlot.BuildableDefinition.Def;
                    return true;
                }
            }
            buildableDefinition = null;
            return false;
        }

        /// <summary>
        /// Looks up an item from a purchasable. Both references in the matched slot must be set, so
        /// a slot with a purchasable but no item yields false.
        /// </summary>
        public bool TryGetItemDefinition(PurchasableDefinition purchasableDefinition, out ItemDefinition itemDefinition)
        {
            var databaseSlot = _databaseSlot.FirstOrDefault(x => x.PurchasableDefinition == purchasableDefinition);

            if (databaseSlot != null)
            {
                if (databaseSlot.PurchasableDefinition.IsNull == false && databaseSlot.ItemDefinition.IsNull == false)
                {
                    itemDefinition = databaseSlot.ItemDefinition.Def;
                    return true;
                }
            }

            itemDefinition = null;
            return false;
        }

        /// <summary>
        /// Looks up a purchasable from an item. An empty purchasable in the first matching slot
        /// yields false, even if a later slot has one.
        /// </summary>
        public bool TryGetPurchasableDefinition(ItemDefinition itemDefinition, out PurchasableDefinition purchasableDefinition)
        {
            var databaseSlot = _databaseSlot.FirstOrDefault(x => x.ItemDefinition == itemDefinition);

            if (databaseSlot != null)
            {
                if (databaseSlot.PurchasableDefinition.IsNull == false)
                {
                    purchasableDefinition = databaseSlot.PurchasableDefinition.Def;
                    return true;
                }
            }
            
            purchasableDefinition = null;
            return false;        
        }

        /// <summary>
        /// Looks up an item from a buildable, mirroring the purchasable lookup: both the buildable
        /// and the item reference must be set.
        /// </summary>
        public bool TryGetItemDefinition(BuildableDefinition buildableDefinition, out ItemDefinition itemDefinition)
        {
            var databaseSlot = _databaseSlot.FirstOrDefault(x => x.BuildableDefinition == buildableDefinition);

            if (databaseSlot != null)
            {
                if (databaseSlot.BuildableDefinition.IsNull == false && databaseSlot.ItemDefinition.IsNull == false)
                {
                    itemDefinition = databaseSlot.ItemDefinition.Def;
                    return true;
                }
            }

            itemDefinition = null;
            return false;        
        }
    }

    /// <summary>
    /// One row of the database. Each reference starts at ID 0 and is edited in the inspector with
    /// an asset link and an icon.
    /// </summary>
    [System.Serializable]
    public class ItemDatabaseSlot
    {
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public DataIdReference<ItemDefinition> ItemDefinition = new DataIdReference<ItemDefinition>(0);
        
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public DataIdReference<PurchasableDefinition> PurchasableDefinition = new DataIdReference<PurchasableDefinition>(0);
        
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public DataIdReference<BuildableDefinition> BuildableDefinition = new DataIdReference<BuildableDefinition>(0);
    }
}
