using System.Linq;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.World;
using RenvaVo;
using RenvaVo.SaveSystem;
using UnityEngine;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// Save and continue: the sky clock's saver; the tree of built pieces of each socket structure and surface
    /// that pieces are built on (a piece's own sockets and surface are in the tree of the one it stands on); and
    /// a saveable object on each object of the scene and each prefab that holds a saveable part. The copies of a
    /// prefab that is not a buildable piece (litter, trash bags, the broken gate's wreck) are made again when the
    /// save loads; a piece's copies come back with the tree they are in.
    /// </summary>
    public sealed partial class GameScene
    {
        private static void BuildSaving()
        {
            GameObject.Find("EnviroSky").AddComponent<EnviroTimeSaver>();
            foreach (SocketsStructure structure in Object.FindObjectsOfType<SocketsStructure>().Where(x => !x.GetComponentInParent<Buildable>(true)))
            {
                structure.gameObject.AddComponent<SocketsStructureSave>();
            }

            foreach (FreeBuildableSurface surface in Object.FindObjectsOfType<FreeBuildableSurface>().Where(x => !x.GetComponentInParent<Buildable>(true)))
            {
                surface.gameObject.AddComponent<FreeBuildableSurfaceSave>();
            }

            foreach (Component part in Object.FindObjectsOfType<MonoBehaviour>(true).OfType<ISaveableComponent>().Cast<Component>().ToArray())
            {
                if (!part.GetComponent<SaveableObject>())
                {
                    Set(part.gameObject.AddComponent<SaveableObject>(), "_madeAgainOnLoad", !part.gameObject.activeInHierarchy && !part.GetComponent<Buildable>());
                }
            }
        }
    }
}
