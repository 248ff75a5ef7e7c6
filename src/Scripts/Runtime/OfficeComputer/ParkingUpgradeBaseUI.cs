/*
 * Base for upgrade panels that redraw on demand and report purchases.
 */
using System;
using UnityEngine;

namespace _Project.Scripts.Runtime.OfficeComputer
{
    public abstract class ParkingUpgradeBaseUI : MonoBehaviour
    {
        public Action OnInternalUpdate;
        public abstract void OnUpdateData();
    }
}
