using System;
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// Shows a sprite field's preview in the inspector; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpritePreviewAttribute : PropertyAttribute
    {
    }
}
