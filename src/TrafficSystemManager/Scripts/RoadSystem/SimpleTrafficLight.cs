/*
 * Turns a blocking collider object off on green and on for yellow and red, driven by the base
 * TrafficLight cycle.
 */
using UnityEngine;

namespace TrafficSystemManager.Scripts.RoadSystem
{
    public class SimpleTrafficLight : TrafficLight
    {
        [SerializeField]
        private GameObject _redCollider;
        
        protected override void OnGreenState()
        {
            _redCollider.SetActive(false);
        }

        protected override void OnYellowState()
        {
            _redCollider.SetActive(true);
        }

        protected override void OnRedState()
        {
            _redCollider.SetActive(true);
        }
        
    }
}
