/*
 * Game service that adds and removes GraffitiReputation entries and exposes the current integer
 * reputation with a change event.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public interface IGlobalGraffitiReputationManager : IGameService
    {
        int CurrentReputationAmount { get; }
        event System.Action OnReputationChanged;
        void AddGraffitiReputation(GraffitiReputation graffitiReputation);
        void RemoveGraffitiReputation(GraffitiReputation graffitiReputation);
    }
}
