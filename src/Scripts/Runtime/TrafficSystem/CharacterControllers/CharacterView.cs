/*
 * View whose only addition is an integer index set in the inspector and exposed read-only.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    public class CharacterView : View
    {
        [SerializeField] 
        private int _index;
    
        public int Index => _index;
    }
}
