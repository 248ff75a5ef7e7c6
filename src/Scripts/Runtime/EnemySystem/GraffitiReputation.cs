/*
 * Registers and unregisters this graffiti's fixed reputation amount with the global graffiti
 * reputation manager, fetched from the service locator on each call.
 */
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class GraffitiReputation : MonoBehaviour
    {
        [field: SerializeField] public int ReputationAmount { get; private set; }
        
        public void Enable() 
        {
            ServiceLocator.Get<IGlobalGraffitiReputationManager>().AddGraffitiReputation(this);
        }

        public void Disable()
        {
            ServiceLocator.Get<IGlobalGraffitiReputationManager>().RemoveGraffitiReputation(this);
        }
    }
}
