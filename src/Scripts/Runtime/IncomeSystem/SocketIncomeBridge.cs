/*
 * Adds up the live decor income of every DecorIncomeModifierManager assigned in the inspector,
 * giving a socket's total decor income.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public class SocketIncomeBridge : MonoBehaviour
    {
        [SerializeField] private List<DecorIncomeModifierManager> _decorIncomeModifierManagers = new();
        
        public float Income => _decorIncomeModifierManagers.Sum(x => x.Income);
    }
}
