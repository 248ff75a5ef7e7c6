/*
 * Declares an empty component; adding it to a GameObject adds no data or behaviour.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.Common
{
    public class SetParkingSlotsIndex : MonoBehaviour
    {
    }
}
