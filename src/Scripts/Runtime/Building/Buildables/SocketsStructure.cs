/*
 * Holds a fixed array of sockets on a structure and registers them with the building manager while
 * building is enabled. Parts are attached by AddPart, which fills a socket, parents the part to it
 * and applies its modifiers. RemovePart detaches a part by emptying its sockets, removing its
 * modifiers and destroying it.
 */
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo.OdinSerializer.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class SocketsStructure : BuildableStructure
    {
        public bool IsEnabled = true;
        [SerializeField] private Socket[] _sockets;

        public Socket[] Sockets => _sockets;

        private void Awake()
        {
            if (IsEnabled)
            {
                EnableBuild();
            }
        }

        private void OnDestroy()
        {
            DisableBuild();
        }

        public override void EnableBuild()
        {
            IsEnabled = true;
            foreach (var socket in _sockets)
            {
                socket.Enable();
            }

            ServiceLocator.Get<IBuildingManager>().AddSockets(_sockets);
        }

        public override void DisableBuild()
        {
            IsEnabled = false;
            foreach (var socket in _sockets)
            {
                socket.Disable();
            }

            // OnDestroy also calls this, and the manager is only looked up while a locator
            // instance exists.
            if (ServiceLocator.ExistInstance())
            {
                ServiceLocator.Get<IBuildingManager>().RemoveSockets(_sockets);
            }
        }

        public Socket GetSocketWithID(int socketID)
        {
            // socketID is the index into the serialized array; a value outside it throws.
            return _sockets[socketID];
        }

        public void RemovePart(StructureBuildable buildable)
        {
            // Every socket holding this part is emptied, not just the first.
            Sockets.Where(x => x.SocketBuildable == buildable).ForEach(x => x.SetBuildable(null));
            buildable.RemoveModifiers();
            Destroy(buildable.gameObject);
        }

        public void AddPart(StructureBuildable buildable, Socket socket)
        {
            socket.SetBuildable(buildable);
            buildable.transform.SetParent(socket.transform);
            buildable.ParentSocketStructure = this;
            buildable.AddModifiers();
        }
    }
}
