/*
 * Component marking a hologram prefab; the hologram manager only positions and toggles it.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class BuildingHologram : MonoBehaviour
    {
    }
}
