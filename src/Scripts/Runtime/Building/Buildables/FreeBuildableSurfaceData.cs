/*
 * Asset listing the buildable definitions a free buildable surface accepts; CanBuild checks
 * against this list.
 */
using System.Collections.Generic;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.Building.Buildables
{
    [CreateAssetMenu(fileName = "FreeBuildableSurfaceData", menuName = "Configs/BuildableData/BuildablesData")]
    public class FreeBuildableSurfaceData : ScriptableObject
    {
        [DataReferenceDetails(HasAssetReference = true, HasIcon = true)]
        public List<DataIdReference<BuildableDefinition>> BuildableDefinitions;
    }
}
