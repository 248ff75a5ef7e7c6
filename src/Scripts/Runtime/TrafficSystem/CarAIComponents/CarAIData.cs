/*
 * Plain data holder grouping the spline a car currently follows with its front and back vehicle
 * points.
 */
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;

namespace _Project.Scripts.Runtime.TrafficSystem.CarAIComponents
{
    public class CarAIData
    {
        public Spline CurrentSpline;
        public VehicleElement.VehiclePoint FrontPoint;
        public VehicleElement.VehiclePoint BackPoint;
    }
}
