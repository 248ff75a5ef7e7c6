// Stand-in for the Unity engine: Shader, a named shader, and the ids of shader property names.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>The same shader for the same name, made on first use.</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            if (!Shaders.TryGetValue(name, out Shader shader) || !shader)
            {
                shader = new Shader { name = name };
                Shaders[name] = shader;
            }

            return shader;
        }

        /// <summary>The same id for the same name for the whole run, never reused for another name.</summary>
        public static int PropertyToID(string name)
        {
            if (!PropertyIds.TryGetValue(name ?? "", out int id))
            {
                id = PropertyIds.Count + 1;
                PropertyIds[name ?? ""] = id;
            }

            return id;
        }
    }
}
