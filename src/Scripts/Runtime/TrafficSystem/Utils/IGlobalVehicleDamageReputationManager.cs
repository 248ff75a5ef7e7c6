using System;
using _Project.Scripts.Runtime.TrafficSystem.CharacterControllers;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.TrafficSystem.Utils
{
    /// <summary>
    /// The reputation lost to damaged cars whose drivers wait for compensation.
    /// </summary>
    public interface IGlobalVehicleDamageReputationManager : IGameService
    {
        event Action OnVehicleDamageReputationChanged;
        int CurrentReputationAmount { get; }
        void AddVehicleDamageReputation(CharacterLoanWaiting vehicleDamageReputation);
        void RemoveVehicleDamageReputation(CharacterLoanWaiting vehicleDamageReputation);
    }
}
