/*
 * Game service that shows a buildable definition's hologram at a pivot transform and hides it
 * again.
 */
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public interface IBuildableHologramManager : IGameService
    {
        void EnableHologram(BuildableDefinition buildableDefinition, Transform pivot);
        void DisableHologram();
    }
}
