/*
 * Saves and restores the tree of parts attached to this object's SocketsStructure. Saving walks
 * each filled socket depth first, writing the part's definition id, world pose and socket index
 * into a BuildableLevelStates node whose ChildStates mirror its Buildings entry by entry. Loading
 * walks the same tree: it takes off scene parts the save does not list, spawns missing ones at
 * their saved pose and recurses into each part's own structure. The object array holds just the
 * root node.
 */
using System;
using System.Linq;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public class SocketsStructureSave : MonoBehaviour, ISaveableComponent
    {
        [Serializable]
        private class BuildableLevelStates
        {
            /// <summary>
            /// ChildStates[i] belongs to Buildings[i]; a part with no structure of its own gets a
            /// node whose arrays stay null.
            /// </summary>
            public BuildableLevelStates[] ChildStates;
            public BuildableData[] Buildings;
        }

        [Serializable]
        private struct BuildableData
        {
            public DataIdReference<BuildableDefinition> Buildable;

            public Vector3 Position;
            public Quaternion Rotation;
            /// <summary>
            /// Index into the full socket array, empty sockets included.
            /// </summary>
            public int SocketId;
        }

        public void LoadMembers(object[] members)
        {
            var currentBuildableState = members[0] as BuildableLevelStates;
            if (TryGetComponent(out SocketsStructure socketsStructure))
            {
                LoadSaveDataRecursively(currentBuildableState, socketsStructure);
            }
        }

        private void CreateSaveDataRecursively(SocketsStructure currentSocketStructure,
            BuildableLevelStates currentBuildableState)
        {
            var allSockets = currentSocketStructure.Sockets;
            // Only filled sockets are saved, so for sockets [empty, filled, filled] socketCount is
            // 2 and the two entries get SocketId 1 and 2.
            Socket[] buildableSockets = allSockets.Where(x_ => x_.SocketBuildable).ToArray();
            int socketCount = buildableSockets.Count();

            currentBuildableState.ChildStates = new BuildableLevelStates[socketCount];
            currentBuildableState.Buildings = new BuildableData[socketCount];

            for (int i = 0; i < socketCount; i++)
            {
                var socket = buildableSockets[i];
                var buildable = socket.SocketBuildable;
                var childState = new BuildableLevelStates();
                var socketData = new BuildableData
                {
                    Buildable = buildable.Definition.Id,
                    Position = buildable.transform.position,
                    Rotation = buildable.transform.rotation,
                    SocketId = allSockets.IndexOf(socket),
                };

                currentBuildableState.Buildings[i] = socketData;
                currentBuildableState.ChildStates[i] = childState;

                // Recursion ends at parts without a structure of their own.
                if (buildable.SocketsStructure)
                {
                    CreateSaveDataRecursively(buildable.SocketsStructure, childState);
                }
            }
        }

        private void LoadSaveDataRecursively(BuildableLevelStates currentBuildableStates,
            SocketsStructure socketsStructure)
        {
            //Spawn
            // Spawn sockets structures and get second part of data.
            // Spawn Prefab and recursively call method with second part.

            if (currentBuildableStates.Buildings == null)
                return;

            // The saved tree replaces the parts the scene holds: a part of the saved kind already on
            // its socket stays, and the others are taken off.
            var saved = currentBuildableStates.Buildings;
            // Materialized with ToArray first, because RemovePart empties sockets the Where filter
            // is reading; the index id is the socket's array position, matching how SocketId was
            // saved.
            foreach (var held in socketsStructure.Sockets.Where((x_, id) => x_.SocketBuildable && !saved.Any(b => b.SocketId == id
                         && (int) b.Buildable == x_.SocketBuildable.Definition.Id)).ToArray())
            {
                socketsStructure.RemovePart(held.SocketBuildable);
            }

            for (var i = 0; i < currentBuildableStates.Buildings.Length; i++)
            {
                var buildableData = currentBuildableStates.Buildings[i];
                var buildableDefinition = BuildableDefinition.GetWithId((int) buildableData.Buildable);

                var structureBuildable = buildableDefinition.Prefab as StructureBuildable;

                var socket = socketsStructure.GetSocketWithID(buildableData.SocketId);
                StructureBuildable structureInstance = socket.SocketBuildable;

                // A part already on the socket is kept as it is and its saved pose is not
                // reapplied; a definition whose prefab is not a StructureBuildable spawns nothing,
                // and its subtree is skipped.
                if (structureBuildable != null && !structureInstance)
                {
                    structureInstance = Instantiate(structureBuildable, buildableData.Position,
                        buildableData.Rotation);

                    socketsStructure.AddPart(structureInstance, socket);
                }

                // Looked up as the part's Awake does, since a part the scene holds has not woken yet.
                var childStructure = structureInstance ? structureInstance.GetComponentInChildren<SocketsStructure>() : null;
                if (currentBuildableStates.ChildStates == null || !childStructure)
                    continue;

                LoadSaveDataRecursively(currentBuildableStates.ChildStates[i], childStructure);
            }
        }

        /// <summary>
        /// Always returns one node, which is empty when no SocketsStructure sits on this object;
        /// its null Buildings makes loading stop at once.
        /// </summary>
        public object[] SaveMembers()
        {
            var startDataState = new BuildableLevelStates();
            if (TryGetComponent(out SocketsStructure socketsStructure))
            {
                CreateSaveDataRecursively(socketsStructure, startDataState);
            }

            return new object[] {startDataState};
        }
    }
}
