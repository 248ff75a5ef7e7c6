/*
 * Plus/minus quantity picker. SetUp supplies the maximum, the starting value and a change
 * callback, and the two buttons step the value by one.
 */
namespace _Project.Scripts.Runtime.GUi.Utilities
{
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class Counter : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private Button plusButton;
        [SerializeField] private Button minusButton;

        private Action _onChange;
        
        public int Max { get; private set; }
        public int Current { get; private set; }

        private void Awake()
        {
            plusButton.onClick.AddListener(Plus);
            minusButton.onClick.AddListener(Minus);
        }

        public void SetUp(int max, int current, Action onChange)
        {
            Max = max;
            Current = current;
            
            _onChange = onChange;
            
            UpdateButtons();
        }
        
        /// <summary>
        /// The buttons keep the value in range: plus works only below Max and minus only above 1.
        /// Example: Max 3 with Current 3 turns plus off and leaves minus on.
        /// </summary>
        private void UpdateButtons()
        {
            amountText.text = Current.ToString();
            plusButton.interactable = Current < Max;
            minusButton.interactable = Current > 1;
        }

        public void ResetCounter()
        {
            Current = 1;
            UpdateButtons();
            // The callback runs after the text and buttons are updated, so it reads the new
            // Current; Plus and Minus keep the same order.
            _onChange?.Invoke();
        }
        
        private void Plus()
        {
            Current += 1;
            
            UpdateButtons();
            _onChange?.Invoke();
        }

        private void Minus()
        {
            Current -= 1;
            
            UpdateButtons();
            _onChange?.Invoke();
        }
    }
}
