/*
 * Forwards the IBuildablePlace OnPlace callback to a UnityEvent set up in the Inspector.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo;
using UnityEngine;
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Building.Utils
{
    public class BuildablePlaceEvent : MonoBehaviour, IBuildablePlace
    {
        [SerializeField] UnityEvent _event;

        public void OnPlace()
        {
            _event?.Invoke();
        }
    }
}
