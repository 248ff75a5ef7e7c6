using UnityEngine;

namespace RenvaVo.InputSystem
{
    /// <summary>
    /// Shows an InputContextGroup field as a list of the project's contexts in the inspector.
    /// </summary>
    public sealed class InputContextDropdownAttribute : PropertyAttribute
    {
    }
}
