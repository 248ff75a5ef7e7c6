/*
 * Represents the parking office upgrade. Once active, it feeds its reputation and income to the
 * upgrade components on this GameObject and shows its view. Initialize restores the active state
 * at load, and only for an office already bought. Purchase marks it bought, passes StorageSize to
 * the IStorage service's UpdateWeight, then enables it.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.Storage;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingOffice : MonoBehaviour
    {
        public int ID;
        public int Price;
        public int ReputationNecessary;
        /// <summary>
        /// Value given to IStorage.UpdateWeight on Purchase; Initialize does not send it.
        /// </summary>
        public int StorageSize;
        [SerializeField] private GameObject _enabledView;
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;
        
        public bool IsPurchased;
        
        private int _reputation;
        
        /// <summary>
        /// The first read of Income or Reputation loads both from the office entry for ID and
        /// caches them. A missing database or entry leaves both at 0, with no retry.
        /// </summary>
        public float Income
        {
            get
            {
                if (_reputationInitialized)
                    return _income;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetOfficeReputationData(ID, out var data))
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
        /// Set after the first lookup attempt, whether or not the entry was found.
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
                    if (_reputationIncomeDatabase.TryGetOfficeReputationData(ID, out var data))
                    {
                        _reputation = data.Reputation;
                        _income = data.Income;
                    }
                }

                _reputationInitialized = true;
                return _reputation;
            }
        }
        
        public void Initialize()
        {
            if (IsPurchased == false)
                return;
            
            Enable();
        }

        public void Enable()
        {
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Enable(Reputation));
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Enable(Income));
            
            _enabledView.SetActive(true);
        }
        
        public void Disable()
        {
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Disable());
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Disable());
            
            _enabledView.SetActive(false);
        }

        public void Purchase()
        {
            IsPurchased = true;
            // The storage service is fetched from the locator at call time, so it must be
            // registered before Purchase runs.
            ServiceLocator.Get<IStorage>().UpdateWeight(StorageSize);
            Enable();
        }
    }
}
