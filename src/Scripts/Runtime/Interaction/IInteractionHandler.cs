using System;
using RenvaVo.SydaRix.Code.Runtime.Character;
using RenvaVo.SydaRix.Code.Runtime.Input;

namespace _Project.Scripts.Runtime.Interaction
{
    /// <summary>
    /// What the character looks at and can interact with, and how far a held interaction has come.
    /// </summary>
    public interface IInteractionHandler : ICharacterModule
    {
        HoverInfo HoverInfo { get; }
        event Action<HoverInfo> HoverInfoChanged;
        /// <summary>
        /// The held fraction, 0 to 1, of the interaction of the given type.
        /// </summary>
        event Action<float, InteractionType> InteractProgressChanged;
        event Action<bool> InteractionEnabledChanged;
    }
}
