/*
 * Serializable data holders: a path pairs a fence place with the point an enemy walks to, and a
 * list collects empty fence places.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace _Project.Scripts.Runtime.EnemySystem
{
    [Serializable]
    public class EnemyPath
    {
        public EmptyFencePlace FenceSocket;
        public Vector3 Enter;
    }

    [Serializable]
    public class EmptyPlaces
    {
        public List<EmptyFencePlace> EmptyFences = new List<EmptyFencePlace>();
    }
}
