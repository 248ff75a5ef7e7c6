/*
 * A vending place with current and maximum quantities, an income, a supply item, a pose, and a
 * check to call before adding supplies.
 */
using RenvaVo.InventorySystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
  public interface IVendingPlace
  {
    int CurrentQuantity { get; }
    int MaxQuantity { get; }
    int Income { get; }
    ItemDefinition Supply { get; }
    Vector3 Position { get; }
    Vector3 Rotation { get; }

    bool CanAddSupplies();
    void AddSupplies();
  }
}
