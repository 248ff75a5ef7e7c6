/*
 * Pairs a hit collider with the IHoverable found on it, if any; Default holds both as null, so its
 * IsHoverable is false.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Interaction
{
    public struct HoverInfo
    {
        public readonly Collider Collider;
        public readonly IHoverable Hoverable;
        
        public bool IsHoverable => Hoverable != null;

        public static HoverInfo Default => s_Default;

        public HoverInfo(Collider collider, IHoverable hoverable)
        {
            Collider = collider;
            Hoverable = hoverable;
        }
        
        private static readonly HoverInfo s_Default = new HoverInfo(null, null);
    }
}
