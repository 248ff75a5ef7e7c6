/*
 * Registered sleep dialog in which a slider picks the sleep amount and two buttons either start
 * sleeping or close. EnableUI shows the view and rebinds both buttons to the caller's callbacks,
 * and DisableUI only hides it.
 */
using _Project.Scripts.Runtime.LocatorServices;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Sleeping
{
    public class SleepingUIHandler : MonoBehaviour, ISleepingUIHandler
    {
        [SerializeField] private GameObject _view;
        [SerializeField] private Slider _slider;
        [SerializeField] private Button _onSleepButton;
        [SerializeField] private Button _onCloseButton;

        private void Awake()
        {
            ServiceLocator.Register(this);
            // The sleep button is usable only while the slider value is above 0.
            _slider.onValueChanged.AddListener(x => { _onSleepButton.interactable = x > 0; });
        }

        public void EnableUI(Action<int> onStartSleep, Action onFinishSleep)
        {
            _slider.value = 0;
            _view.SetActive(true);
            // Clearing first stops callbacks from earlier EnableUI calls from firing as well.
            _onSleepButton.onClick.RemoveAllListeners();
            _onCloseButton.onClick.RemoveAllListeners();

            _onSleepButton.onClick.AddListener(() =>
            {
                // The cast truncates the slider value toward zero.
                onStartSleep?.Invoke((int)_slider.value);
            });
            
            _onCloseButton.onClick.AddListener(() =>
            {
                onFinishSleep?.Invoke();
            });
        }

        public void DisableUI()
        {
            _view.SetActive(false);
        }
    }
}
