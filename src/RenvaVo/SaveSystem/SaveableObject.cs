using UnityEngine;

namespace RenvaVo.SaveSystem
{
    /// <summary>
    /// Marks an object whose ISaveableComponent members the save system keeps.
    /// </summary>
    public class SaveableObject : MonoBehaviour
    {
    }
}
