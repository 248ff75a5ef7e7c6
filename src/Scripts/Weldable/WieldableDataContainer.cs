/*
 * Exposes an inspector-assigned sprite icon read-only to other code.
 */
using UnityEngine;

namespace _Project.Scripts.Weldable
{
    public class WieldableDataContainer : MonoBehaviour
    {
        [SerializeField] private Sprite icon;

        public Sprite Icon => icon;
    }
}
