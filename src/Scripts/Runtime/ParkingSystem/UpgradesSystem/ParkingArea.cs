/*
 * Holds one parking area's purchase state and the scene objects it controls. Purchase and
 * Initialize switch between the disabled and enabled views and turn building on or off for the
 * area's structures. The Update methods show only the last bought ground and road tier. The
 * manager calls Initialize at startup or after loading, and Purchase when the area is bought.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using UnityEngine;
// ReSharper disable ArrangeNamespaceBody
// ReSharper disable NamespaceStyleDoesNotMatchFileLocation

namespace _Project.Scripts.Runtime.ParkingSystem.UpgradesSystem
{
    public class ParkingArea : MonoBehaviour
    {
        public int ID;
        public int Price;
        public int ReputationNecessary;
        public GameObject DisabledView;
        public GameObject EnabledView;
        public List<BuildableStructure> Structures = new List<BuildableStructure>();
        public List<ParkingGroundUpgradable> Grounds = new List<ParkingGroundUpgradable>();
        public List<ParkingRoadUpgradable> Roads = new List<ParkingRoadUpgradable>();
        public bool IsPurchased;

        public void Purchase()
        {
            // Unlike Initialize, this does not refresh grounds and roads.
            IsPurchased = true;
            DisabledView.SetActive(false);
            EnabledView.SetActive(true);

            Structures.ForEach(x => x.EnableBuild());
        }

        public void Initialize()
        {
            if (IsPurchased)
            {
                DisabledView.SetActive(false);
                EnabledView.SetActive(true);
                
                Structures.ForEach(x => x.EnableBuild());
            }
            else
            {
                // An unbought area only has building disabled; its views stay as they were set in
                // the scene.
                Structures.ForEach(x => x.DisableBuild());
            }
            
            UpdateGrounds();
            UpdateRoads();
        }

        public void UpdateGrounds()
        {
            // Hiding every tier first leaves only the last purchased one in list order visible.
            Grounds.ForEach(x => x.Disable());

            Grounds.FindLast(x => x.IsPurchased).Enable();
        }
        
        public void UpdateRoads()
        {
            Roads.ForEach(x => x.Disable());

            Roads.FindLast(x => x.IsPurchased).Enable();
        }
    }
}
