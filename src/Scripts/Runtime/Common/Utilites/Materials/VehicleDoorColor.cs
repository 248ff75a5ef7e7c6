/*
 * Plain class that carries a single material reference.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites.Materials
{
    public class VehicleDoorColor
    {
        public Material Material;
    }
}
