/*
 * Defines an asset, creatable from the editor menu, that names an item property and fixes its
 * value type. ItemProperty copies its id and type, and it looks up the name by id.
 */
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    [CreateAssetMenu(menuName = "RenvaVo/Items/Item Property", fileName = "(Property) ")]
    public sealed class ItemPropertyDefinition : DataDefinition<ItemPropertyDefinition>
    {
        #region Fields
        
        [SerializeField]
        private string m_PropertyName;
        
        [SerializeField]
        private ItemPropertyType m_PropertyType;
        
        #endregion

        #region Properties

        public override string Name
        {
            get => m_PropertyName;
            protected set => m_PropertyName = value;
        }

        /// <summary>
        /// Property definitions carry no description text.
        /// </summary>
        public override string Description => string.Empty;

        public ItemPropertyType Type => m_PropertyType;

        #endregion
    }
}
