/*
 * Holds the character's energy and its maximum. Every assignment through the properties is clamped
 * and raises OnChange, and both values are saved and loaded as a two-element array.
 */
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Character;
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.Vitals
{
    public sealed class EnergyManager : CharacterBehaviour, IEnergyManager, ISaveableComponent
    {
        [SerializeField]
        private float m_Energy;

        [SerializeField]
        private float m_MaxEnergy;

        public event Action OnChange;

        public float Energy 
        { 
            get => m_Energy; 
            set
            {
                m_Energy = Mathf.Clamp(value, 0, m_MaxEnergy);
                OnChange?.Invoke();
            }
        }

        public float MaxEnergy
        {
            get => m_MaxEnergy;
            set
            {
                m_MaxEnergy = Mathf.Max(value, 0);
                // Goes through the Energy setter so the current value drops to the new cap; for
                // example, max 50 with energy 80 gives 50. That setter raises OnChange as well, so
                // one MaxEnergy assignment raises it twice.
                Energy = Mathf.Clamp(Energy, 0, m_MaxEnergy);
                OnChange?.Invoke();
            }
        }

        public void LoadMembers(object[] members)
        {
            // Index 0 is the energy and index 1 the maximum, in the order SaveMembers writes them.
            // Loading sets the fields directly, with no clamping and no OnChange.
            m_Energy = (float)members[0];
            m_MaxEnergy = (float)members[1];
        }

        public object[] SaveMembers()
        {
            return new object[]
            {
                m_Energy,
                m_MaxEnergy
            };
        }
    }
}
