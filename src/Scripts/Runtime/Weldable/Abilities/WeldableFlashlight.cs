/*
 * Flashlight wieldable whose use press, once equipped and visible, toggles its spot light and
 * plays its sound.
 */
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.WieldableSystem;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class WeldableFlashlight : Wieldable, IWeldableAutoClose, IUseInputHandler
    {
        [SerializeField] private AudioSource _flashlightSound;
        [SerializeField] private Light _spotLight;
        
        public UnityAction OnAutoClose { get; set; }
        public ActionBlockHandler UseBlocker { get; } = new ActionBlockHandler();

        public void Use(UsePhase usePhase)
        {
            if (usePhase is UsePhase.End or UsePhase.Hold || IsEquipping() || !IsVisible)
                return;

            // isActiveAndEnabled is also false when the light's GameObject is inactive, so in that
            // case this sets enabled to true.
            _spotLight.enabled = !_spotLight.isActiveAndEnabled ;
            _flashlightSound.Play();
        }
    }
}
