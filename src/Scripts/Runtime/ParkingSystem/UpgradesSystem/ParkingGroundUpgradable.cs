/*
 * Represents one ground upgrade inside a parking area, identified by both AreaId and ID. Its
 * reputation and income come from the database once and are cached. Enable pushes them to the
 * upgrade components on this GameObject, shows its views and makes its structures buildable.
 * Disable reverses each of those steps. Neither method changes IsPurchased, so the caller keeps
 * the purchase state.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingGroundUpgradable : MonoBehaviour
    {
        public int ID;
        public int AreaId;
        public int ReputationNecessary;
        public int Price;
        
        [SerializeField] private List<GameObject> _views = new List<GameObject>();
        [SerializeField] private List<BuildableStructure> _structures = new List<BuildableStructure>();
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        public bool IsPurchased;
        
        private int _reputation;
        
        /// <summary>
        /// Cached on the first read of Income or Reputation. The lookup uses the pair (AreaId, ID),
        /// so the same ID in two areas gives different entries. A missing database or entry leaves
        /// 0 and is not retried.
        /// </summary>
        public float Income
        {
            get
            {
                if (_reputationInitialized)
                    return _income;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetParkingAreaGroundReputationData(AreaId, ID, out var data))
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
        /// Set after the first lookup attempt, whether it succeeded or not.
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
                    if (_reputationIncomeDatabase.TryGetParkingAreaGroundReputationData(AreaId, ID, out var data))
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
        
            _views.ForEach(x => x.SetActive(true));
            _structures.ForEach(x => x.EnableBuild());
        }
        
        public void Disable()
        {
            // Components are disabled without any value; the cached Reputation and Income stay for
            // a later Enable.
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Disable());
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Disable());
        
            _views.ForEach(x => x.SetActive(false));
            _structures.ForEach(x => x.DisableBuild());
        }
    }
}
