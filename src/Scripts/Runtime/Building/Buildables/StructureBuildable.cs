/*
 * Switches a socket-mounted part between preview and built states. OnCreated turns colliders and
 * child sockets off, moves the part to the preview layer and shows the placement-allowed material.
 * OnBuilt re-enables sockets and colliders, moves it to the build layer, clears the material
 * effect and plays build effects when asked.
 */
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class StructureBuildable : Buildable
    {
        public SocketsStructure ParentSocketStructure { get; set; }
        public SocketsStructure SocketsStructure { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Cached once; null when the part carries no structure, which the later checks rely
            // on.
            SocketsStructure = GetComponentInChildren<SocketsStructure>();
        }

        public override void OnCreated(bool playEffects = true)
        {
            EnableColliders(false);

            if (SocketsStructure)
            {
                SocketsStructure.DisableBuild();
            }

            gameObject.SetLayerRecursively(ServiceLocator.Get<IBuildingManager>().BuildablePreviewLayer);

            MaterialEffect.EnableCustomEffect(ServiceLocator.Get<IBuildingManager>().PlacementAllowedMaterialEffect);
        }

        public override void OnBuilt(bool playEffects = true)
        {
            if (SocketsStructure)
            {
                SocketsStructure.EnableBuild();
            }

            EnableColliders(true);
            gameObject.SetLayerRecursively(ServiceLocator.Get<IBuildingManager>().BuildableLayer);

            MaterialEffect.DisableActiveEffect();

            if (playEffects)
            {
                DoBuildEffects();
            }
        }
    }
}
