/*
 * Checks the street's traffic light cycle, the crossing that releases waiting cars one at a time,
 * and that cars keep to their speed limit, using the Shown text lines, car positions and rigidbody
 * speeds.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.CarAIComponents;
using _Project.Scripts.Runtime.TrafficSystem.VehicleController;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TrafficControlTests : SceneTest
    {
        [Fact]
        public void LightCyclesRedGreenYellowAndItsRedLineStandsWhileNotGreen()
        {
            // The red-line object is looked up while it is active, because GameObject.Find does
            // not return inactive objects.
            GameObject redLine = GameObject.Find("Street/TrafficLight/RedCollider");
            // Each check sits about 0.1 s past a phase change: red until about 10 s, green until
            // about 20 s, yellow until about 22 s, then red again.
            Run(9.9f);
            Assert.StartsWith("red", Shown("traffic light"));
            Assert.True(redLine.activeSelf);
            Run(0.2f);
            Assert.StartsWith("green", Shown("traffic light"));
            Assert.False(redLine.activeSelf);
            Run(10f);
            Assert.StartsWith("yellow", Shown("traffic light"));
            Assert.True(redLine.activeSelf);
            Run(2.1f);
            Assert.StartsWith("red", Shown("traffic light"));
            Assert.True(redLine.activeSelf);
        }

        [Fact]
        public void TheCrossingLetsTheCarsTheGreenLightReleasesThroughOneAPerBlockTime()
        {
            RunUntil(() => Shown("traffic light") == "red | 2 waiting", 120f);
            Vector3 light = Scene.TrafficLight.transform.position;
            // The queue is the cars within 1 unit of the light's z and on its lower-x side,
            // ordered nearest to the light first.
            VehicleElement[] queue = Scene.Cars.Select(x => x.Vehicle).Where(x => Mathf.Abs(x.transform.position.z - light.z) < 1f && x.transform.position.x < light.x)
                .OrderByDescending(x => x.transform.position.x).ToArray();
            Assert.Equal(2, queue.Length);
            Vector3 stop = queue[0].transform.position;
            RunUntil(() => Shown("traffic light").StartsWith("green"), 10f);
            // The front car has not moved yet on the frame green first shows.
            Assert.Equal(stop, queue[0].transform.position);
            RunUntil(() => Shown("crossing") == "blocked", 15f);
            float firstThrough = Time.time;
            Assert.True(queue[0].transform.position.x > light.x);

            RunUntil(() => Shown("crossing") == "blocked | 1 held", 5f);
            RunUntil(() => queue[1].transform.position.z > -29.9f, 5f);
            // The second car is held while the crossing is blocked, and its release (z past -29.9)
            // must come between CrossingBlockSeconds and half a second later than the first car's
            // passage.
            Assert.InRange(Time.time - firstThrough, GameScene.CrossingBlockSeconds, GameScene.CrossingBlockSeconds + 0.5f);
            Assert.StartsWith("blocked", Shown("crossing"));
        }

        [Fact]
        public void CarsBrakeDownToTheLowerLimitOfTheRoadAhead()
        {
            var fast = new Dictionary<VehicleElement, float>();
            // Over 60 s, each car's time spent above MaxSpeed + 0.1 adds up and resets whenever it
            // is back under the limit; a single stretch of 1 s fails the test.
            for (float t = 0f; t < 60f; t += Frame)
            {
                EngineLoop.Frame(Frame);
                // Where(x => x) skips vehicles that have already been destroyed.
                foreach (VehicleElement car in Scene.Cars.Select(x => x.Vehicle).Where(x => x))
                {
                    bool over = car.GetComponent<Rigidbody>().velocity.magnitude > car.GetComponent<VehicleController>().MaxSpeed + 0.1f;
                    fast[car] = over ? fast.GetValueOrDefault(car) + Frame : 0f;
                    Assert.True(fast[car] < 1f, car.name + " over its limit for 1 s at " + car.transform.position);
                }
            }
        }
    }
}
