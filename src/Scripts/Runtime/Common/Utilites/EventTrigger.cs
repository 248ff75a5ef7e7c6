using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites
{
    /// <summary>
    /// Both Unity messages here have empty bodies, so this component does nothing.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
