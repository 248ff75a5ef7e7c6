/*
 * Melee wieldable. On the start phase of a use, while equipped and visible, it plays the bat sound
 * and the attack effects, then damages one enemy trigger found within _overlapRadius of the bat's
 * position.
 */
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.EnemySystem;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo.SydaRix.Code.Runtime.Wieldables._Wieldables._Base;
using RenvaVo.WieldableSystem;
using RenvaVo.WieldableSystem.Effects;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public class WeldableBat : Wieldable, IWeldableAutoClose, IUseInputHandler
    {
        [SerializeField] private float _overlapRadius = 2f;
        [SerializeField] private EffectCollection _attackEffect;
        
        public UnityAction OnAutoClose { get; set; }
        
        public ActionBlockHandler UseBlocker { get; } = new ActionBlockHandler();

        public void Use(UsePhase usePhase)
        {
            // Only the start of a press acts. End and Hold phases, mid-equip and hidden states
            // return early, so holding the button swings once.
            if (usePhase is UsePhase.End or UsePhase.Hold || IsEquipping() || !IsVisible)
                return;
            ServiceLocator.Get<IAudioManager>().PlayBatSound();
            _attackEffect.PlayEffects(this);
            
            OverlapForEnemy();
        }

        private void OverlapForEnemy()
        {
            var position = transform.position;
            // The sphere is centred on this transform. No distance ordering is applied, so when
            // several enemies are in range the first collider carrying EnemyTrigger in the
            // returned array takes the damage.
            var colliders = Physics.OverlapSphere(position, _overlapRadius);
            foreach (var collider in colliders)
            {
                if (collider.TryGetComponent(out EnemyTrigger enemyTrigger))
                {
                    enemyTrigger.ReceiveDamage();
                    // Stops after one hit, so each swing damages at most one enemy.
                    break;
                }
            }
        }
    }
}
