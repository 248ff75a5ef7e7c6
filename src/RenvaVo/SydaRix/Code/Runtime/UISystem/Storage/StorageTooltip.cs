/*
 * A tooltip for one selected slot that lets the player pick an amount on a counter and then move
 * or sell that many. InitializeData shows the view, stores the move check and the move and sell
 * callbacks, and sets up the counter from the slot's stack size. Each counter change reruns the
 * move check. The buttons pass the counter's current value to the callbacks.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    public class StorageTooltip : View
    {
        [SerializeField] private Button moveButton;
        [SerializeField] private Button sellButton;
        [SerializeField] private Counter counter;
        
        private Action<int> _onMove;
        private Action<int> _onSell;
        private Func<int, bool> _canMove;
        private TextColorHighlight _weightTextHighlight;

        private void Awake()
        {
            moveButton.onClick.AddListener(Move);
            sellButton.onClick.AddListener(Sell);
        }

        public void InitializeData(InventorySystem.ItemSlot slot, Func<int, bool> canMove, Action<int> onMove, Action<int> onSell, TextColorHighlight weightText)
        {
            Enable();
            _canMove = canMove;
            _onMove = onMove;
            _onSell = onSell;
            _weightTextHighlight = weightText;
            counter.SetUp(slot.Item.StackCount, 1, OnCounterValueChanged);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool moveCondition = _canMove(counter.Current);
            moveButton.interactable = moveCondition;
            // The highlight is inverted: the weight text lights up only when the chosen amount
            // cannot be moved.
            _weightTextHighlight.SetHighlighted(!moveCondition);
        }
        
        private void OnCounterValueChanged()
        {
            UpdateButtons();
        }

        private void Move()
        {
            _onMove?.Invoke(counter.Current);
        }

        private void Sell()
        {
            _onSell?.Invoke(counter.Current);
        }
    }
}
