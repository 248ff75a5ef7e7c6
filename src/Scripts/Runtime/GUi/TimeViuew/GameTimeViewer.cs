/*
 * Shows the game clock as text, refreshed about every _updateDelay seconds. The refresh runs
 * through an UpdateManager callback that is registered in Start and removed in OnDestroy.
 */
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.World;
using TMPro;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.TimeViuew
{
    public class GameTimeViewer : MonoBehaviour
    {
        [SerializeField] private float _updateDelay = 1f;
        [SerializeField] private TextMeshProUGUI _timeText;
        
        private ITimeManager _timeManager;
        private float _currentTime;
        
        private void Awake() =>
            _timeManager = ServiceLocator.Get<ITimeManager>();

        private void Start()
        {
            UpdateManager.AddUpdate(UpdateTime);
        }

        private void UpdateTime()
        {
            // The timer starts at 0, so the text is first written only after one delay has passed,
            // and the frame that writes it adds no time.
            if (_currentTime >= _updateDelay)
            {
                _timeText.text = _timeManager.GetGameTime().GetTimeToString(true, true, false);
                _currentTime = 0;
            }
            else
            {
                _currentTime += Time.deltaTime;
            }
        }

        private void OnDestroy()
        {
            UpdateManager.RemoveUpdate(UpdateTime);
        }
    }
}
