/*
 * Sets this object's reputation from the number of trash items in the scene each time the global
 * trash manager reports a change.
 */
using _Project.Scripts.Runtime.TrashSystem;
using _Project.Scripts.Runtime.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.ReputationSystem
{
    public class TrashReputationManager : RangedObjectReputationManager
    {
        [SerializeField] private int _subtractAmount;
        
        private void Start()
        {
            var globalTrashManager = ServiceLocator.Get<IGlobalTrashManager>();
            globalTrashManager.ChangeTrashAmount += OnChangeTrashCountInScene;
        }

        private void OnChangeTrashCountInScene()
        {
            var globalTrashManager = ServiceLocator.Get<IGlobalTrashManager>();
            
            var trashCountInScene = globalTrashManager.GetSceneTrashCount();
            // Recomputed from scratch on each event. Example: 3 trash items with a subtract amount
            // of 4 pass the value 12 to SetClampedReputation.
            var newReputationValue = trashCountInScene * _subtractAmount;
            
            SetClampedReputation(newReputationValue);
        }
    }
}
