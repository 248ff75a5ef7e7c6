/*
 * Represents one road upgrade in a parking area, keyed by AreaId and ID. Reputation and income are
 * fetched once from the database and cached. Enable hands them to the upgrade components on this
 * GameObject and shows the single view. Disable switches those components off and hides the view.
 * IsPurchased is a plain field that neither method touches.
 */
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingRoadUpgradable : MonoBehaviour
    {
        public int ID;
        public int AreaId;
        public int Price;
        public int ReputationNecessary;

        [SerializeField] private GameObject _view;
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        public bool IsPurchased;
        
        private int _reputation;
        
        /// <summary>
        /// The first read of Income or Reputation fills both from the road entry for (AreaId, ID).
        /// With no database or no entry both stay 0, and the flag keeps later reads from retrying.
        /// </summary>
        public float Income
        {
            get
            {
                if (_reputationInitialized)
                    return _income;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetParkingAreaRoadReputationData(AreaId, ID, out var data))
                    {
                        _reputation = data.Reputation;
                        _income = data.Income;
                    }
                }

                _reputationInitialized = true;
                return _income;
            }
        }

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
                    if (_reputationIncomeDatabase.TryGetParkingAreaRoadReputationData(AreaId, ID, out var data))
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
            
            // The view is shown after the components are enabled; Disable hides it in the same
            // final step.
            _view.SetActive(true);
        }
        
        public void Disable()
        {
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Disable());
        
            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Disable());
            
            _view.SetActive(false);
        }
    }
}
