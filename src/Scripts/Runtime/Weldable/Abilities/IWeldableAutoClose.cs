/*
 * Interface for wieldables that can ask to be closed. The default Subscribe removes the callback
 * before adding it, so repeated calls leave one registration.
 */
using UnityEngine.Events;

namespace _Project.Scripts.Runtime.Weldable.Abilities
{
    public interface IWeldableAutoClose
    {
        UnityEngine.Events.UnityAction OnAutoClose { get; set; }
        
        public void Subscribe(UnityAction onCallBackEnd)
        {
            OnAutoClose -= onCallBackEnd;
            OnAutoClose += onCallBackEnd;
        }
    }
}
