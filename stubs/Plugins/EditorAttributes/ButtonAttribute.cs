// Stand-in for the EditorAttributes plug-in: the Button attribute, which draws an inspector button for a method in the editor and does nothing here.
using System;

namespace Plugins.EditorAttributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
    }
}
