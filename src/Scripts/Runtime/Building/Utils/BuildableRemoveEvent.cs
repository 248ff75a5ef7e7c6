/*
 * Forwards the IBuildableRemove OnRemove callback to a UnityEvent set up in the Inspector.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Building.Utils
{
    public class BuildableRemoveEvent : MonoBehaviour, IBuildableRemove
    {
        [SerializeField] UnityEvent _event;
        
        public void OnRemove()
        {
            _event?.Invoke();
        }
    }
}
