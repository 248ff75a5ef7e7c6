/*
 * Base for building parts that can switch between accepting and refusing new builds through
 * EnableBuild and DisableBuild.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    public abstract class BuildableStructure : MonoBehaviour
    {
        public abstract void EnableBuild();
        public abstract void DisableBuild();
    }
}
