/*
 * Tracks a structure's health and removes its buildable from the parent socket structure once
 * health reaches zero. Health goes through the save system as a one-element array of a private
 * struct, and LoadMembers sets _loaded so that Awake does not reset it.
 */
using System.Linq;
using RenvaVo;
using UnityEngine;
using StructureBuildable = _Project.Scripts.Runtime.Building.Buildables.StructureBuildable;

namespace _Project.Scripts.Runtime.ParkingSystem
{
  public class Fence : MonoBehaviour, ISaveableComponent
  {
    [SerializeField] private StructureBuildable _buildable;
    [SerializeField] private int _totalHealth = 100;

    private bool _loaded;

    public int CurrentHealth { get; private set; }

    private void Awake()
    {
      // A save loaded before Awake keeps its saved health.
      if (!_loaded)
        CurrentHealth = _totalHealth;
    }

    public void OnTakeDamage(int amount)
    {
      // Health is clamped to 0.._totalHealth, so a negative amount heals but never past the cap.
      // For example, 100 health taking 130 damage ends at 0 and triggers removal.
      CurrentHealth = Mathf.Clamp(CurrentHealth - amount, 0, _totalHealth);

      if (CurrentHealth <= 0)
        _buildable.ParentSocketStructure.RemovePart(_buildable);
    }

    public void LoadMembers(object[] members)
    {
      // If slot 0 holds anything other than a FenceHealthData array, health keeps its Awake
      // default.
      if (members[0] is not FenceHealthData[] { } allFenceHealthData) return;
      if (!allFenceHealthData.Any()) return;

      var fenceHealthData = allFenceHealthData.First();

      CurrentHealth = fenceHealthData.CurrentHealth;
      _loaded = true;
    }

    public object[] SaveMembers()
    {
      FenceHealthData healthData = new FenceHealthData()
      {
        CurrentHealth = CurrentHealth
      };

      return new object[] { new[] { healthData } };
    }

    [System.Serializable]
    private struct FenceHealthData
    {
      public int CurrentHealth;
    }
  }
}
