// Stand-in for the Unity engine: FormerlySerializedAs, the old name of a serialized field; it changes nothing here.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
    }
}
