/*
 * Holds the car on entry with zero throttle, straight wheels and brakes on; nothing runs per
 * frame.
 */
namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents.States
{
    public class CarIdleState : CarState
    {
        protected override void OnStateEnter()
        {
            CarController.SetAcceleration(0);
            CarController.SetSteering(0);
            CarController.SetBraking(true);
        }
    }
}
