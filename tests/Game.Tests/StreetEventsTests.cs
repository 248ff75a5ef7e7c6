/*
 * Tests the alley events on the street: the player entering the alley trigger sets the citizen
 * walking to the kiosk and the homeless man running, and the trigger object is gone afterwards.
 * The second test calls CustomEventInvoker and CustomEventReceiver directly, showing that a body
 * other than the player does not fire the trigger and that receivers match their id exactly.
 */
using System.Linq;
using _Project.Scripts.Runtime;
using Host;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using Xunit;

namespace Game.Tests
{
    public class StreetEventsTests : SceneTest
    {
        [Fact]
        public void PlayerWalkingIntoTheAlleySetsOffTheCitizenAndTheHomeless()
        {
            Run(1f);
            Assert.Equal("passer-by walking | citizen waiting | homeless sitting", Shown("street events"));
            Run(6f);
            Assert.Equal("passer-by at the crossing | citizen waiting | homeless sitting", Shown("street events"));

            // Moving the player into the alley at (-6, 0, -8) fires the trigger on the next frame.
            Scene.Player.transform.position = new Vector3(-6f, 0f, -8f);
            Run(0.1f);
            Assert.Equal("passer-by at the crossing | citizen walking | homeless running", Shown("street events"));
            Assert.Null(GameObject.Find("Street/Events/AlleyTrigger"));
            Transform homeless = GameObject.Find("Street/Events/RunningHomeless").transform;
            Vector3 start = homeless.position;

            Run(2.5f);
            Assert.Equal("passer-by at the crossing | citizen at the kiosk, timeline playing | homeless running", Shown("street events"));
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), GameObject.Find("Street/Events/Citizen").transform.rotation) < 5f);
            // The homeless man runs at 4 units a second: 2.5 s gives 10 units, straight along
            // negative x.
            Assert.Equal(4f * 2.5f, Vector3.Distance(homeless.position, start), 0);
            Assert.Equal(-1f, (homeless.position - start).normalized.x, 3);

            Run(4f);
            // Four seconds later the citizen's timeline stands Paused and the status drops its
            // timeline note.
            Assert.Equal(PlayState.Paused, GameObject.Find("Street/Events/Citizen").GetComponent<PlayableDirector>().state);
            Assert.Equal("passer-by at the crossing | citizen at the kiosk | homeless running", Shown("street events"));
        }

        [Fact]
        public void TriggerAnswersOnlyThePlayerAndTheReceiverOnlyItsOwnId()
        {
            Run(0.1f);
            var cart = new GameObject("Cart");
            cart.transform.position = new Vector3(-6f, 0f, -8f);
            cart.AddComponent<BoxCollider>();
            cart.AddComponent<Rigidbody>().isKinematic = true;
            Run(0.5f);
            // A kinematic box at the same spot leaves the trigger in place and starts nothing.
            Assert.NotNull(GameObject.Find("Street/Events/AlleyTrigger"));
            Assert.Equal("passer-by walking | citizen waiting | homeless sitting", Shown("street events"));

            var bell = new UnityEvent();
            int rung = 0;
            bell.AddListener(() => rung++);
            var kiosk = new GameObject("Kiosk").AddComponent<CustomEventReceiver>();
            // The receiver gets its id and its event through SceneTools.Set on its _id and
            // _onInvoke fields.
            SceneTools.Set(kiosk, "_id", "KioskBell");
            SceneTools.Set(kiosk, "_onInvoke", bell);
            var invoker = GameObject.Find("Street/Events/AlleyTrigger").GetComponent<CustomEventInvoker>();
            invoker.InvokeEvent("homelessrun");
            Run(0.1f);
            // Ids match case by case: homelessrun starts nothing, while HomelessRun starts the run
            // and leaves the citizen waiting.
            Assert.EndsWith("homeless sitting", Shown("street events"));
            invoker.InvokeEvent("HomelessRun");
            Run(0.1f);
            Assert.EndsWith("homeless running", Shown("street events"));
            Assert.Equal("passer-by walking | citizen waiting | homeless running", Shown("street events"));
            invoker.InvokeEvent("KioskBell");
            // The kiosk receiver answers its own id once, with no frame needed.
            Assert.Equal(1, rung);
        }
    }
}
