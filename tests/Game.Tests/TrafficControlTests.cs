using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrafficControlTests : SceneTest
    {
        [Fact]
        public void LightCyclesRedGreenYellowAndTheCrossingLetsOneCarThroughPerBlockTime()
        {
            GameObject redLine = GameObject.Find("Street/TrafficLight/RedCollider");
            Run(9.9f);
            Assert.Equal("red", Shown("traffic light"));
            Assert.True(redLine.activeSelf);
            Run(0.2f);
            Assert.Equal("green", Shown("traffic light"));
            Assert.False(redLine.activeSelf);
            Run(10f);
            Assert.Equal("yellow", Shown("traffic light"));
            Assert.True(redLine.activeSelf);
            Run(2.1f);
            Assert.Equal("red", Shown("traffic light"));
            Assert.True(redLine.activeSelf);

            Assert.True(Scene.Crossing.TryPass());
            Assert.False(Scene.Crossing.TryPass());
            Run(1.9f);
            Assert.False(Scene.Crossing.TryPass());
            Run(0.2f);
            Assert.True(Scene.Crossing.TryPass());
            Assert.False(Scene.Crossing.TryPass());
        }

        [Fact]
        public void CarSensorSeesTheRedLineOnlyWhileTheLightIsNotGreen()
        {
            var car = new GameObject("Car");
            car.transform.position = new Vector3(0f, 1f, -22f);
            var sensor = car.AddComponent<CarSensor>();
            SceneTools.Set(sensor, "obstacleLayers", (LayerMask)(1 << LayerMask.NameToLayer("Vehicle")));
            sensor.Enable();

            Run(1f);
            Assert.True(sensor.IsObstacleDetected);
            Run(10f);
            Assert.Equal("green", Shown("traffic light"));
            Assert.False(sensor.IsObstacleDetected);
            Run(10f);
            Assert.Equal("yellow", Shown("traffic light"));
            Assert.True(sensor.IsObstacleDetected);
        }
    }
}
