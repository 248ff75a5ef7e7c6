/*
 * Forwards pointer enter and exit events from the Unity EventSystem to UnityEvents assigned in the
 * inspector, so hover reactions are wired in the scene rather than in code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Menu
{
    public class FieldCursor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private UnityEvent _onPointerEnter;
        [SerializeField] private UnityEvent _onPointerExit;
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            _onPointerEnter?.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _onPointerExit?.Invoke();
        }
    }
}
