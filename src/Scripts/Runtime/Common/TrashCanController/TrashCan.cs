/*
 * Tracks a trash fill level that rises by a fixed amount each time a CharacterElement enters the
 * child TrashCanTrigger. When the level reaches maxAmount, the can is marked full and the base
 * class OnPlace is called. OnClear empties the can and calls OnRemove. Every change raises
 * OnChangeFill, and CurrentFill is the only value saved and loaded.
 */
using System;
using System.Linq;
using _Project.Scripts.Runtime.ReputationSystem;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.TrashCanController
{
    public class TrashCan : FixedAmountReputationManager, ISaveableComponent
    {
        public event Action OnChangeFill;
        
        [SerializeField] private int maxAmount;
        [SerializeField] private int characterAmount = 5;
        public bool IsFull { get;  private set; }
        public int CurrentFill { get; private set; }

        public float FillAmount => ((float)CurrentFill / maxAmount);

        private TrashCanTrigger _trashCanTrigger;

        private void Awake()
        {
            _trashCanTrigger = GetComponentInChildren<TrashCanTrigger>();
            _trashCanTrigger.TriggerEnter += OnEnterCharacterInTrigger;
        }

        void OnEnterCharacterInTrigger(CharacterElement characterElement)
        {
            AddTrash(characterAmount);
        }
        private void AddTrash(int value)
        {
            // The fill is clamped to 0..maxAmount. With maxAmount 20 and characterAmount 5, four
            // entries reach 20 and mark the can full; further entries keep it at 20 and call
            // OnFull again.
            CurrentFill = Mathf.Clamp(CurrentFill + value, 0, maxAmount);
            if (CurrentFill >= maxAmount)
            {
                OnFull();
            }

            OnFillAmountUpdated();
        }

        public void OnClear()
        {
            CurrentFill = 0;
            IsFull = false;
            OnRemove();
            OnFillAmountUpdated();
        }
        
        private void OnFull()
        {
            IsFull = true;
            OnPlace();
        }

        private void OnFillAmountUpdated()
        {
            OnChangeFill?.Invoke();
        }

        public void LoadMembers(object[] members)
        {
            // Null or empty data leaves the fill unchanged.
            if (members == null || !members.Any())
                return;

            // Goes through AddTrash, so the saved value is added to the current fill, clamped and
            // checked for full. The first entry must be a boxed int.
            AddTrash((int)members[0]);
        }

        public object[] SaveMembers()
        {
            return new object[] { CurrentFill };
        }
    }
}
