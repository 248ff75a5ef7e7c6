// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }

                bool active = gameObject != null && gameObject.activeInHierarchy && !IsDestroyed;
                m_Enabled = value;
                if (active && this is MonoBehaviour mb)
                {
                    if (value)
                    {
                        EngineLoop.EnableBehaviour(mb);
                    }
                    else
                    {
                        EngineLoop.DisableBehaviour(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy && !IsDestroyed;
    }
}
