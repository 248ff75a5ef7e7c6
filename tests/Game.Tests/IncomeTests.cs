/*
 * Checks that a parking bay's hourly charge is its 12$ base plus the income modifiers built on and
 * around it. A lamp in the bay's socket adds 4, and a bench in the decor zone adds 5. Both count
 * as decor, which gives the 9 in that category. Removing the bench takes its 5 off again.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.IncomeSystem;
using _Project.Scripts.Runtime.ParkingSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IncomeTests : SceneTest
    {
        [Fact]
        public void BayChargesItsBaseIncomePlusTheModifiersOnAndAroundIt()
        {
            Run(0.1f);
            ParkingLot bay = Scene.Place("ParkingLot", "ParkingArea/Ground/LotSocket").GetComponent<ParkingLot>();
            Assert.Equal(12f, bay.GetCostPerHour());

            Scene.Act("place LotLamp ParkingArea/Ground/LotSocket/ParkingLot(Clone)/LampSocket");
            Assert.Equal(16f, bay.GetCostPerHour());

            var bench = (FreeBuildable)Scene.Place("Bench", "ParkingArea/DecorZone");
            Assert.Equal(21f, bay.GetCostPerHour());
            Assert.Equal(12f, bay.GetBaseCostPerHour());
            Assert.Equal(9f, bay.GetComponent<ObjectIncomeManager>().GetIncomeAmountByCategory(IncomeModifierCategory.Decor));

            GameObject.Find("ParkingArea/DecorZone").GetComponent<FreeBuildableSurface>().RemovePart(bench);
            Assert.Equal(16f, bay.GetCostPerHour());
        }
    }
}
