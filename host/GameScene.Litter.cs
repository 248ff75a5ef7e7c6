using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.TrashSystem;
using RenvaVo;
using RenvaVo.InventorySystem;
using UnityEngine;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace Host
{
    /// <summary>
    /// Litter: the trash zones it counts in (one on each bay, from the bay prefab; one over the parking area's
    /// ground; one over the lot's aisle), laid just under the floor so that nothing on the floor is hidden behind
    /// them; and the drivers' and the walk-in customers' litter made something the player picks up, as the scene's
    /// other litter is.
    /// </summary>
    public sealed partial class GameScene
    {
        private readonly List<(string name, TrashZone zone)> _trashZones = new List<(string, TrashZone)>();

        private void BuildLitter()
        {
            _trashZones.Add(("ground", NewTrashZone(GameObject.Find("ParkingArea/Ground").transform, new Vector3(-6.5f, -0.1f, 10f), new Vector3(21f, 0.1f, 12f))));
            _trashZones.Add(("road", NewTrashZone(GameObject.Find("Roads/Aisle").transform, new Vector3(1f, -0.1f, 2f), new Vector3(50f, 0.1f, 4f))));

            var trash = Object.FindObjectOfType<GlobalTrashManager>();
            foreach (Trash litter in ((List<Trash>)Get(trash, "charactersTrash")).Append(_sodaCan))
            {
                litter.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
                var pickUp = litter.gameObject.AddComponent<TrashPickUp>();
                Set(pickUp, "_itemDefinition", new DataIdReference<ItemDefinition>(TrashItemId));
                Set(pickUp, "_interactionData", new List<InteractionData> { NewInteractionData(InteractionType.Collect, "Pick up", 0.5f) });
                MakeHoverable(litter.gameObject, pickUp);
            }
        }

        private static TrashZone NewTrashZone(Transform parent, Vector3 position, Vector3 size)
        {
            GameObject zone = NewObject("TrashZone", parent);
            zone.transform.position = position;
            zone.AddComponent<BoxCollider>().size = size;
            return zone.AddComponent<TrashZone>();
        }

        /// <summary>The litter lying in the zones: on the bays, on the ground and on the road.</summary>
        private string LitterLine()
        {
            int bays = Object.FindObjectsOfType<TrashZone>().Except(_trashZones.Select(x => x.zone)).Sum(Count);
            return "bays " + bays + ", " + string.Join(", ", _trashZones.Select(x => x.name + " " + Count(x.zone)));
        }

        private static int Count(TrashZone zone)
        {
            return ((List<Trash>)Get(zone, "_trashes")).Count;
        }
    }
}
