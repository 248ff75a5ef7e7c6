/*
 * Waits two frames, then registers each configured prefab and id pair as an ability with the local
 * player's weldable abilities manager.
 */
using System.Collections;
using System.Collections.Generic;
using _Project.Scripts.Runtime.Weldable;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime
{
    public class InitialAbilities : MonoBehaviour
    {
        [SerializeField] 
        private List<AbilityIDLink> items = new List<AbilityIDLink>();

        private IEnumerator Start()
        {
            // Yielding twice resumes this after two frames, once other objects' Start calls have
            // run.
            yield return null;
            yield return null;

            IWeldableAbilitiesManager manager = Player.LocalPlayer.GetModule<IWeldableAbilitiesManager>();
            items.ForEach(x => manager.AddAbility(x.Prefab, x.Id));
        }
    }
}
