/*
 * In Awake, wires every child Notifiers to one shared handler. When a character touches any of
 * them, the world-limit sound plays and all notifiers are disabled for 30 seconds before being
 * enabled again, so further contacts within that time play nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    public class OutOfBoundsNotifier: MonoBehaviour
    {
        private List<Notifiers> _notifiers = new List<Notifiers>();
        private bool _isReset;

        private void Awake()
        {
            _notifiers = GetComponentsInChildren<Notifiers>().ToList();
            _notifiers.ForEach(x =>
            {
                x.Initialize(OnInteract);
            });
        }

        private void OnInteract()
        {
            ServiceLocator.Get<IAudioManager>().PlayWorldLimitSound();

            StartCoroutine(ResetDelay());
        }

        private IEnumerator ResetDelay()
        {
           _notifiers.ForEach(x => x.Disable());
            
           yield return new WaitForSeconds(30);
           
           _notifiers.ForEach(x => x.Enable());
        }
    }
}
