/*
 * A PID controller: each Update sums the current error, its accumulated time integral and its rate
 * of change, each scaled by its coefficient. The integral and last error persist between calls, so
 * one instance tracks one signal over time.
 */
using UnityEngine;

namespace _Project.Scripts.Utils
{
    public class PIDController
    {
        public float ProportionalCoefficient { get; set; }
        public float IntegralCoefficient { get; set; }
        public float DerivativeCoefficient { get; set; }

        private float _integral;
        private float _lastProportional;

        public PIDController(float proportionalCoefficient, float integralCoefficient, float derivativeCoefficient)
        {
            ProportionalCoefficient = proportionalCoefficient;
            IntegralCoefficient = integralCoefficient;
            DerivativeCoefficient = derivativeCoefficient;
        }

        /// <param name="error">The power of deviation between measured output and expected output</param>
        /// <param name="deltaTime">Time between this call and the last one</param>
        public float Update(float error, float deltaTime)
        {
            float proportional = error;
            _integral += error * deltaTime;
            // On a first call with error 2 and deltaTime 0.5, the integral becomes 1 and the
            // derivative 4; with all coefficients 1 the result is 7.
            float derivative = (proportional - _lastProportional) / deltaTime;
            _lastProportional = proportional;
            return
                ProportionalCoefficient * proportional +
                IntegralCoefficient * _integral +
                DerivativeCoefficient * derivative;
        }
    }
}
