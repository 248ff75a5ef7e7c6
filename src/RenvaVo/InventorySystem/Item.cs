/*
 * Represents a stack of one item definition, with a count clamped at zero and properties created
 * from the definition, and merges every property's change event into a single PropertyChanged
 * event. The constructor and OnDeserialized both subscribe to each property, so the merged event
 * fires for new and loaded items alike.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Item;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaVo.InventorySystem
{
    /// <summary>
    /// A stack of one definition. It keeps the definition by id, so a saved item finds its
    /// definition again on load, and it starts with one property per property of its definition.
    /// </summary>
    [Serializable]
    public sealed class Item : IItem
    {
        [SerializeField]
        private DataIdReference<ItemDefinition> m_Definition;

        [SerializeField]
        private int m_StackCount;

        [SerializeReference]
        private IItemProperty[] m_Properties;

        public Item(ItemDefinition definition, int count = 1)
        {
            m_Definition = definition != null ? definition.Id : 0;
            // A negative count is stored as 0; for example, -3 gives 0. The field is written
            // directly, so no StackCountChanged is raised during construction.
            m_StackCount = Mathf.Max(count, 0);
            m_Properties = CreateProperties(definition);
            SubscribeToProperties();
        }

        public int Id => m_Definition.Id;

        public string Name => Definition != null ? Definition.Name : string.Empty;

        public ItemDefinition Definition => m_Definition.Def;

        public IItemProperty[] Properties => m_Properties;

        /// <summary>
        /// Never below 0; StackCountChanged is raised when the value moves.
        /// </summary>
        public int StackCount
        {
            get => m_StackCount;
            set
            {
                // The value is clamped before it is compared. For example, with a count of 0,
                // setting -5 clamps to 0 and returns without raising the event.
                value = Mathf.Max(value, 0);
                if (value == m_StackCount)
                    return;

                m_StackCount = value;
                StackCountChanged?.Invoke();
            }
        }

        /// <summary>
        /// The weight per unit times the count, for example 0.5 × 4 = 2. It is 0 when the
        /// definition cannot be resolved.
        /// </summary>
        public float TotalWeight => Definition != null ? Definition.Weight * m_StackCount : 0f;

        public event UnityAction PropertyChanged;

        public event UnityAction StackCountChanged;

        private static IItemProperty[] CreateProperties(ItemDefinition definition)
        {
            if (definition == null || definition.Properties == null)
                return Array.Empty<IItemProperty>();

            var properties = new List<IItemProperty>();
            foreach (var property in definition.Properties)
            {
                ItemPropertyDefinition propertyDefinition = property.Def;
                // Property references that do not resolve are skipped, so the array can be shorter
                // than the definition's list. Each property starts at value 0.
                if (propertyDefinition != null)
                    properties.Add(new ItemProperty(propertyDefinition, 0f));
            }

            return properties.ToArray();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // A loaded item may have no array; an empty one keeps the foreach in
            // SubscribeToProperties from throwing on null.
            m_Properties ??= Array.Empty<IItemProperty>();
            SubscribeToProperties();
        }

        private void SubscribeToProperties()
        {
            foreach (IItemProperty property in m_Properties)
                property.Changed += OnPropertyChanged;
        }

        private void OnPropertyChanged(IItemProperty property)
        {
            // The changed property is dropped, so listeners only learn that some property changed.
            PropertyChanged?.Invoke();
        }
    }
}
