using System;
using RenvaVo.SydaRix.Code.Runtime.Character;

namespace _Project.Scripts.Runtime.Vitals
{
    /// <summary>
    /// The character's energy, kept between 0 and MaxEnergy; OnChange is raised on each change.
    /// </summary>
    public interface IEnergyManager : ICharacterModule
    {
        event Action OnChange;
        float Energy { get; set; }
        float MaxEnergy { get; set; }
    }
}
