/*
 * Keeps the reputation panel in sync with four services from the locator: overall reputation,
 * trash, graffiti and vehicle damage. OnAttachment runs one setup per service. Each setup caches
 * its service, subscribes an update method to that service's change event and calls the update
 * once, so the panel shows current values without waiting for a change. OnDestroy undoes every
 * subscription that was made.
 */
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.Utils;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo.UISystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Reputation
{
    public class ReputationDataViewer : PlayerUIBehaviour
    {
        [SerializeField] private TextMeshProUGUI _textLevelAmount;
        [SerializeField] private TextMeshProUGUI _textReputationAmount;

        [SerializeField] private Image _filledImage;
        [SerializeField] private ReputationElementUI _garbage;
        [SerializeField] private ReputationElementUI _graffiti;
        [SerializeField] private ReputationElementUI _damage;

        /// <summary>
        /// Set by the setup methods and read by OnDestroy; a null field means that setup never ran,
        /// so there is nothing to unsubscribe.
        /// </summary>
        private IReputationManager _reputationManager;
        private IGlobalTrashManager _globalTrashManager;
        private IGlobalGraffitiReputationManager _globalGraffitiReputationManager;
        private IGlobalVehicleDamageReputationManager _globalVehicleDamageManager;
        
        protected override void OnAttachment()
        {
            SetupGeneral();
            SetupTrash();
            SetupGraffiti();
            SetupDamage();
        }

        private void SetupGeneral()
        {
            _reputationManager = ServiceLocator.Get<IReputationManager>();
            _reputationManager.OnReputationAmountUpdated += UpdateGeneral;
            UpdateGeneral();
        }

        /// <summary>
        /// Runs once at setup and then on every reputation change; each value is fetched from the
        /// located reputation service at call time rather than from the cached field.
        /// </summary>
        private void UpdateGeneral()
        {
            int maxLevel = ServiceLocator.Get<IReputationManager>().GetMaxReputationLevel();
            int currentLevel = ServiceLocator.Get<IReputationManager>().GetCurrentReputationLevel();
            _textLevelAmount.text = maxLevel.ToString();
            _textReputationAmount.text = ServiceLocator.Get<IReputationManager>().GetCurrentReputationAmount().ToString();
            _filledImage.fillAmount = currentLevel >= maxLevel ? ServiceLocator.Get<IReputationManager>().GetCurrentLevelCompletePercentage() : 0;
        }

        private void SetupTrash()
        {
            _globalTrashManager = ServiceLocator.Get<IGlobalTrashManager>();
            _globalTrashManager.ChangeTrashAmount += UpdateTrash;
            UpdateTrash();
        }
        
        /// <summary>
        /// Shows the trash manager's subtract amount; ReputationElementUI hides the row when that
        /// amount is zero.
        /// </summary>
        private void UpdateTrash()
        {
            _garbage.Set(_globalTrashManager.TrashSubtractAmount);
        }
        
        private void SetupGraffiti()
        {
            _globalGraffitiReputationManager = ServiceLocator.Get<IGlobalGraffitiReputationManager>();
            _globalGraffitiReputationManager.OnReputationChanged += UpdateGraffiti;
            UpdateGraffiti();
        }
        
        /// <summary>
        /// The graffiti and damage rows follow the same pattern: read the manager's current amount
        /// and pass it to the element, which hides itself on zero.
        /// </summary>
        private void UpdateGraffiti()
        {
            _graffiti.Set(_globalGraffitiReputationManager.CurrentReputationAmount);
        }
        
        private void SetupDamage()
        {
            _globalVehicleDamageManager = ServiceLocator.Get<IGlobalVehicleDamageReputationManager>();
            _globalVehicleDamageManager.OnVehicleDamageReputationChanged += UpdateDamage;
            UpdateDamage();
        }
        
        private void UpdateDamage()
        {
            _damage.Set(_globalVehicleDamageManager.CurrentReputationAmount);
        }

        /// <summary>
        /// Each unsubscribe is guarded because the fields stay null if OnAttachment never ran, for
        /// example when the object is destroyed before attachment.
        /// </summary>
        private void OnDestroy()
        {
            if (_reputationManager != null)
                _reputationManager.OnReputationAmountUpdated -= UpdateGeneral;
            
            if (_globalTrashManager != null)
                _globalTrashManager.ChangeTrashAmount -= UpdateTrash;
            
            if(_globalGraffitiReputationManager != null)
                _globalGraffitiReputationManager.OnReputationChanged -= UpdateGraffiti;
            
            if(_globalVehicleDamageManager != null)
                _globalVehicleDamageManager.OnVehicleDamageReputationChanged -= UpdateDamage;


        }
    }
}
