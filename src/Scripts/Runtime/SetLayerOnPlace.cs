/*
 * When placed as a buildable, waits half a second and then moves the assigned object onto the
 * layer named in the inspector.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using UnityEngine;

namespace _Project.Scripts.Runtime
{
    public class SetLayerOnPlace : MonoBehaviour , IBuildablePlace
    {
        [SerializeField] 
        private string targetLayerName = "Water";

        [SerializeField] 
        private GameObject objectToSet;
        
        public void OnPlace()
        {
            Invoke(nameof(SetLayer),0.5f);
        }

        private void SetLayer()
        {
            if (objectToSet == null)
            {
                return;
            }
        
            int waterOnlyLayer = LayerMask.NameToLayer(targetLayerName);
            // NameToLayer returns -1 for an unknown layer name, and then the layer is left
            // unchanged.
            if (waterOnlyLayer != -1)
            {
                // Change the layer of the object
                objectToSet.layer = waterOnlyLayer;
            }
        }
        
    }
}
