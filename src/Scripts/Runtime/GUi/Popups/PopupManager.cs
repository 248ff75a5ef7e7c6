/*
 * Registers itself with the service locator and spawns popup instances under its own transform.
 */
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Popups
{
    public class PopupManager : MonoBehaviour, IPopupManager
    {
        private void Awake()
        {
            ServiceLocator.Register(this);
        }

        public PopupUI Show(PopupUI prefab)
        {
            var obj = Instantiate(prefab, transform);
            // Deactivated first because Enable returns early on an active view, so the fade-in
            // runs even if the prefab was saved active.
            obj.gameObject.SetActive(false);
            obj.Enable();
            return obj;
        }
    }
}
