using UnityEngine;

namespace RenvaVo
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Sets the layer of the object and of every child under it, inactive ones included.
        /// </summary>
        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
                child.gameObject.SetLayerRecursively(layer);
        }
    }
}
