using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Wieldables._Wieldables.Carriable
{
    /// <summary>
    /// An object the character can pick up and carry in its hands.
    /// </summary>
    [CreateAssetMenu(menuName = "RenvaVo/Carriables/Carriable Definition", fileName = "(Carriable) ")]
    public sealed class CarriableDefinition : DataDefinition<CarriableDefinition>
    {
    }
}
