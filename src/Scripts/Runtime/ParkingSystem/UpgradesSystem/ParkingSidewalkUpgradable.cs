/*
 * Represents one sidewalk level, with its price, required reputation and the material that
 * ParkingSidewalk paints onto the shared renderers. Reputation and income come from the database
 * entry for ID once and are cached. Enable passes them to the upgrade components on this
 * GameObject and makes the listed structures buildable, and Disable undoes both. Visual changes
 * are left to ParkingSidewalk.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingSidewalkUpgradable : MonoBehaviour
    {
        public int ID;
        public int Price;
        public int ReputationNecessary;
        public Material ViewMaterial;

        [SerializeField] private List<BuildableStructure> _structures = new List<BuildableStructure>();
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;
        
        public bool IsPurchased;
        
        private int _reputation;

        /// <summary>
        /// The first read of Income or Reputation loads both values. A missing database or entry
        /// leaves them at 0, and because the flag is set anyway, the lookup is not retried.
        /// </summary>
        public float Income
        {
            get
            {
                if (_reputationInitialized)
                    return _income;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetSidewalkReputationData(ID, out var data))
                    {
                        _reputation = data.Reputation;
                        _income = data.Income;
                    }
                }

                _reputationInitialized = true;
                return _income;
            }
        }

        /// <summary>
        /// Shared by both getters so that one lookup fills both cached fields.
        /// </summary>
        private bool _reputationInitialized;
        private float _income;
        
        public int Reputation
        {
            get
            {
                if (_reputationInitialized)
                    return _reputation;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetSidewalkReputationData(ID, out var data))
                    {
                        _reputation = data.Reputation;
                        _income = data.Income;
                    }
                }

                _reputationInitialized = true;
                return _reputation;
            }
        }

        public void Enable()
        {
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Enable(Reputation));
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Enable(Income));
            
            _structures.ForEach(x => x.EnableBuild());
        }
        
        /// <summary>
        /// ParkingSidewalk.Purchase calls this on every level before it enables the next one.
        /// </summary>
        public void Disable()
        {
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Disable());
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Disable());
            
            _structures.ForEach(x => x.DisableBuild());
        }
    }
}
