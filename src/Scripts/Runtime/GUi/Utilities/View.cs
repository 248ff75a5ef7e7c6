/*
 * Base show/hide component driven by the object's own active flag; SetActive routes through the
 * virtual Enable and Disable, so subclasses such as SmoothView can fade.
 */
namespace _Project.Scripts.Runtime.GUi.Utilities
{
    using UnityEngine;

    public class View : MonoBehaviour
    {
        /// <summary>
        /// activeSelf ignores parents, so a view under an inactive parent still counts as active.
        /// </summary>
        public bool IsActive => gameObject.activeSelf;
        
        public void SetActive(bool value)
        {
            if (value)
                Enable();
            else
                Disable();
        }
        
        public virtual void Enable()
        {
            if(!IsActive)
                gameObject.SetActive(true);
        }

        public virtual void Disable()
        {
            if (IsActive)
                gameObject.SetActive(false);
        }
    }
}
