/*
 * Writes one configured animator parameter, choosing the setter by the stored parameter type and
 * scaling the stored value by the caller's modifier.
 */
using System;
using UnityEngine;

namespace RenvaVo.WieldableSystem.Effects
{
    /// <summary>
    /// Sets one animator parameter: a trigger, or a float, int or bool set to its value times a modifier.
    /// </summary>
    [Serializable]
    public sealed class AnimatorParameterTrigger
    {
        [SerializeField]
        private AnimatorControllerParameterType _type;

        [SerializeField]
        private string _name;

        [SerializeField]
        private float _value;

        public AnimatorParameterTrigger(AnimatorControllerParameterType type, string name, float value)
        {
            _type = type;
            _name = name;
            _value = value;
        }

        public void TriggerParameter(Animator animator, float valueMod)
        {
            switch (_type)
            {
                case AnimatorControllerParameterType.Float:
                    // A value of 2 with a modifier of 0.5 sets the float to 1.
                    animator.SetFloat(_name, _value * valueMod);
                    break;
                case AnimatorControllerParameterType.Int:
                    // The product is rounded with Mathf.RoundToInt: 3 × 0.5 = 1.5 gives 2.
                    animator.SetInteger(_name, Mathf.RoundToInt(_value * valueMod));
                    break;
                case AnimatorControllerParameterType.Bool:
                    // The bool is true only for a positive product, so a modifier of 0 or a
                    // negative product sets it false.
                    animator.SetBool(_name, _value * valueMod > 0f);
                    break;
                case AnimatorControllerParameterType.Trigger:
                    // A trigger ignores both the stored value and the modifier.
                    animator.SetTrigger(_name);
                    break;
            }
        }
    }
}
