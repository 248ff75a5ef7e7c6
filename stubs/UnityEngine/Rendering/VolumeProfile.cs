// Stand-in for the Unity engine's render pipeline core: VolumeProfile, an asset holding volume components.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c.GetType() == typeof(T))
                {
                    component = (T)c;
                    return true;
                }
            }

            component = null;
            return false;
        }
    }
}
