/*
 * Represents one parking floor upgrade. Its reputation and income are read once from a database
 * and handed to the upgrade components on the same GameObject when the floor becomes active.
 * Initialize applies the saved purchase state at load. Purchase marks the floor bought and
 * switches it to its enabled state. Both turn the structures buildable and swap the disabled view
 * for the enabled ones.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingFloor : MonoBehaviour
    {
        public int ID;
        public int Price;
        public int ReputationNecessary;

        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;

        public List<GameObject> EnabledView = new List<GameObject>();
        public GameObject DisabledView;
        public bool IsPurchased;

        private int _reputation;

        /// <summary>
        /// Lazy getter: the first read of Income or Reputation fills both cached fields from the
        /// database entry for ID. If the database is unset or has no entry, both stay 0 and the
        /// flag is still set, so the lookup is not retried.
        /// </summary>
        public float Income
        {
            get
            {
                if (_reputationInitialized)
                    return _income;

                if (_reputationIncomeDatabase != null)
                {
                    if (_reputationIncomeDatabase.TryGetFloorReputationData(ID, out var data))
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
        /// Shared by Income and Reputation so that a single lookup serves both getters.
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
                    if (_reputationIncomeDatabase.TryGetFloorReputationData(ID, out var data))
                    {
                        _reputation = data.Reputation;
                        _income = data.Income;
                    }
                }

                _reputationInitialized = true;
                return _reputation;
            }
        }
        

        [SerializeField] private List<BuildableStructure> _buildableStructures = new List<BuildableStructure>();

        public void Initialize()
        {
            if (IsPurchased == false)
            {
                // On an unbought floor only the structures are made unbuildable; the views are
                // left as they were set in the scene.
                _buildableStructures.ForEach(x => x.DisableBuild());
                return;
            }

            DisabledView.SetActive(false);
            EnabledView.ForEach(x => x.SetActive(true));
            _buildableStructures.ForEach(x => x.EnableBuild());

            // Reading Reputation here runs the lazy lookup if it has not happened yet.
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Enable(Reputation));

            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Enable(Income));
        }

        public void Purchase()
        {
            IsPurchased = true;
            
            DisabledView.SetActive(false);
            EnabledView.ForEach(x => x.SetActive(true));
            _buildableStructures.ForEach(x => x.EnableBuild());
            
            GetComponents<IUpgradeReputation>()
                .ForEach(x => x.Enable(Reputation));

            GetComponents<IUpgradeIncome>()
                .ForEach(x => x.Enable(Income));
        }
    }
}
