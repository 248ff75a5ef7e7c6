using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.Character
{
    /// <summary>
    /// The character's body and movement: it stands at its height and has no crouch input, so it stays idle.
    /// </summary>
    public class CharacterMotor : MonoBehaviour, ICharacterMotor, IMovementController, ICharacterModule
    {
        [SerializeField, Min(0.1f)]
        private float _height = 1.8f;

        public float Height => _height;

        public float DefaultHeight => _height;

        public MovementStateType ActiveState => MovementStateType.Idle;
    }
}
