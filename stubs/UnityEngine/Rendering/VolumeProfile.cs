// Stand-in for the Unity engine's render pipeline core: VolumeProfile, an asset holding volume components.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public T Add<T>() where T : VolumeComponent
        {
            if (Has(typeof(T)))
            {
                throw new InvalidOperationException("Component already exists in the volume");
            }

            var component = CreateInstance<T>();
            component.name = typeof(T).Name;
            components.Add(component);
            return component;
        }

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

        private bool Has(Type type)
        {
            return components.Exists(c => c.GetType() == type);
        }
    }
}
