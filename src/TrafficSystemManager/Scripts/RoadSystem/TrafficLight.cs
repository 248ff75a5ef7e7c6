/*
 * A timer-driven traffic light cycling green to yellow to red and back. Update adds frame time,
 * and once the current phase's duration is exceeded it switches state, calls the matching virtual
 * hook for subclasses and resets the timer.
 */
using System;
using UnityEngine;

namespace TrafficSystemManager.Scripts.RoadSystem
{
    [Serializable]
    public class TrafficLight : MonoBehaviour
    {
        public enum State
        {
            Red,
            Yellow,
            Green
        }

        /// <summary>
        /// The inspector-set starting state gets no hook call at startup; hooks fire only on
        /// transitions.
        /// </summary>
        [SerializeField]
        private State currentState;

        [SerializeField]
        private float greenTime = 10f;

        [SerializeField]
        private float yellowTime = 2f;

        [SerializeField]
        private float redTime = 10f;

        private float _timer = 0f;

        public State CurrentState => currentState;

        public void Update()
        {
            _timer += Time.deltaTime;

            switch (currentState)
            {
                case State.Green:
                    if (_timer > greenTime)
                    {
                        currentState = State.Yellow;
                        OnYellowState();
                        // Resetting to zero drops any overshoot, so each phase lasts slightly over
                        // its setting; with greenTime 10 and 0.3-second frames, green ends at 10.2
                        // seconds.
                        _timer = 0f;
                    }

                    break;
                case State.Yellow:
                    if (_timer > yellowTime)
                    {
                        currentState = State.Red;
                        OnRedState();
                        _timer = 0f;
                    }

                    break;
                case State.Red:
                    if (_timer > redTime)
                    {
                        currentState = State.Green;
                        OnGreenState();
                        _timer = 0f;
                    }

                    break;
            }
        }

        protected virtual void OnGreenState()
        {
        }

        protected virtual void OnYellowState()
        {
        }

        protected virtual void OnRedState()
        {
        }
    }
}
