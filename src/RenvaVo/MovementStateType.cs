/*
 * Names two movement states: idle and crouching.
 */
namespace RenvaVo
{
    public enum MovementStateType
    {
        Idle,
        Crouch
    }
}
