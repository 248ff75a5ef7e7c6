/*
 * Announces a new maximum reputation level. When the reputation manager raises its max-level
 * event, the level is written to the text and the animator's Play trigger fires.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using TMPro;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Notifications
{
    public class NewReputationLevelNotification : MonoBehaviour
    {
        [SerializeField] public TextMeshProUGUI _numberText;
        [SerializeField] private Animator _animator;
        private static readonly int Play = Animator.StringToHash("Play");
        private IReputationManager _reputationManager;

        private void Awake()
        {
            // Subscribing in Awake catches level changes raised from the start of the scene
            // onward.
            _reputationManager = ServiceLocator.Get<IReputationManager>();
            _reputationManager.OnReputationMaxLevelUpdated += OnNewLevel;
        }

        private void OnNewLevel()
        {
            // The level is read from the manager, since the event carries no value.
            var level = _reputationManager.GetMaxReputationLevel();
            _numberText.text = level.ToString();
            _animator.SetTrigger(Play);
        }
    }
}
