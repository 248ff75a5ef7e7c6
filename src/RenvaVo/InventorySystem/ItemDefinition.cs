/*
 * Defines an item asset: display data, a per-unit weight used by Item.TotalWeight, a pickup
 * prefab, and references to the property definitions that Item turns into property instances.
 */
using UnityEngine;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// Asset describing an item: its name, icon, weight per unit, pickup object and properties.
    /// </summary>
    [CreateAssetMenu(menuName = "RenvaVo/Items/Item Definition", fileName = "(Item) ")]
    public sealed class ItemDefinition : DataDefinition<ItemDefinition>
    {
        #region Fields

        [SerializeField]
        private string m_ItemName;

        [SerializeField, SpritePreview]
        private Sprite m_Icon;

        [SerializeField, Multiline]
        private string m_Description;

        [SerializeField, Tooltip("Weight of one unit.")]
        private float m_Weight;

        [SerializeField, Tooltip("Object dropped in the world for this item.")]
        private GameObject m_Pickup;

        [SerializeField]
        private DataIdReference<ItemPropertyDefinition>[] m_Properties;

        #endregion

        #region Properties

        public override string Name
        {
            get => m_ItemName;
            // The protected setter writes the same field that the getter reads.
            protected set => m_ItemName = value;
        }

        public override string Description => m_Description;

        public override Sprite Icon => m_Icon;

        public float Weight => m_Weight;

        public GameObject Pickup => m_Pickup;

        public DataIdReference<ItemPropertyDefinition>[] Properties => m_Properties;

        #endregion

        public bool HasProperty(DataIdReference<ItemPropertyDefinition> property)
        {
            // An unassigned array counts as having no properties, so the lookup returns false
            // instead of throwing.
            if (m_Properties == null)
                return false;

            foreach (var itemProperty in m_Properties)
            {
                // Matching is by id only, so any two references with the same id count as equal;
                // the first match ends the search.
                if (itemProperty.Id == property.Id)
                    return true;
            }

            return false;
        }
    }
}
