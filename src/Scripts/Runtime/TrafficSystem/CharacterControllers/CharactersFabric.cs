/*
 * Asset holding character prefabs; it spawns random or index-selected copies and destroys them
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.CharacterControllers
{
    [CreateAssetMenu(menuName = "Configs/Utils/CharactersFabric", fileName = "CharactersFabric")]
    public class CharactersFabric : ScriptableObject
    {
        [SerializeField] 
        private List<CharacterElement> _characters;

        public CharacterElement SpawnRandomCharacter()
        {
            // Integer Random.Range excludes the upper bound, so every entry can be picked; an
            // empty list throws.
            return Instantiate(_characters[Random.Range(0, _characters.Count)]);
        }

        public CharacterElement SpawnCharacterByIndex(int index)
        {
            // Takes the first prefab whose Index matches; with no match Find returns null and
            // Instantiate fails.
            return Instantiate(_characters.Find(x => x.Index == index));
        }
        
        public int GetRandomCharacterIndex()
        {
            return _characters[Random.Range(0, _characters.Count)].Index;
        }

        public void DestroyCharacter(CharacterElement characterElement)
        {
            Destroy(characterElement.gameObject);
        }
  
    }
}
