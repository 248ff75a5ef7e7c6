using Host;
using RenvaVo.InventorySystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ContainerTests : SceneTest
    {
        [Fact]
        public void WeightRestrictionRefusesAnItemOverTheLimit()
        {
            ItemDefinition paint = Definition(1, 4f);
            var weight = new ContainerWeightRestriction(10f);
            var container = new ItemContainer("Storage", 4, weight);

            Assert.Equal(2, container.AddItem(new Item(paint, 2)));
            Assert.Equal(0, container.AddItem(new Item(paint, 1)));
            Assert.Equal(8f, weight.TotalWeight);

            weight.UpdateWeightRestriction(12);
            Assert.Equal(1, container.AddItem(new Item(paint, 1)));
        }

        [Fact]
        public void SameItemsStackInOneSlot()
        {
            ItemDefinition paint = Definition(1, 1f);
            var container = new ItemContainer("Backpack", 3);

            container.AddItem(new Item(paint, 2));
            container.AddItem(new Item(paint, 3));

            Assert.Equal(5, container.Slots[0].Item.StackCount);
            Assert.False(container.Slots[1].HasItem);
        }

        [Fact]
        public void RemovingByIdTakesFromEveryContainerThatHoldsIt()
        {
            ItemDefinition paint = Definition(1, 1f);
            var inventory = new GameObject("Carrier").AddComponent<CharacterInventory>();
            SceneTools.Set(inventory, "_startupContainers", new[] { Generator("Hands", 1), Generator("Backpack", 2) });
            inventory.Containers[0].AddItem(new Item(paint, 2));
            inventory.Containers[1].AddItem(new Item(Definition(2, 1f), 1));
            inventory.Containers[1].AddItem(new Item(paint, 3));

            Assert.Equal(4, inventory.RemoveItemsWithId(1, 4));

            Assert.False(inventory.Containers[0].Slots[0].HasItem);
            Assert.Equal(1, inventory.Containers[1].Slots[0].Item.StackCount);
            Assert.Equal(1, inventory.Containers[1].Slots[1].Item.StackCount);
        }

        private static ContainerGenerator Generator(string name, int capacity)
        {
            var generator = new ContainerGenerator();
            SceneTools.Set(generator, "m_Name", name);
            SceneTools.Set(generator, "m_Capacity", capacity);
            return generator;
        }

        private static ItemDefinition Definition(int id, float weight)
        {
            var definition = ScriptableObject.CreateInstance<ItemDefinition>();
            SceneTools.Set(definition, "m_Id", id);
            SceneTools.Set(definition, "m_Weight", weight);
            return definition;
        }
    }
}
