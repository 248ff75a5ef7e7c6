/*
 * A View that exposes the item definition it references.
 */
using RenvaVo;
using UnityEngine;
using _Project.Scripts.Runtime.GUi.Utilities;
using RenvaVo.InventorySystem;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class TrashViewData : View
    {
        [SerializeField] [DataReferenceDetails(HasLabel = true, HasIcon = true)]
        private DataIdReference<ItemDefinition> _itemDefinition;

        public ItemDefinition Definition => _itemDefinition.Def;
    }
}
