/*
 * Base type for anything that adds a decor income value to a DecorIncomeModifierManager.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.IncomeSystem
{
    public abstract class DecorIncomeModifier : MonoBehaviour
    {
        public abstract float Income { get; }
    }
}
