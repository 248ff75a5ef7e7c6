/*
 * Enemy behaviour states; NONE is the zero value and so the enum default.
 */
namespace _Project.Scripts.Runtime.EnemySystem
{
    public enum EnemyState
    {
        NONE,
        MOVE_TO_PARKING,
        FENCE_REACTION,
        PREPARE_TO_DAMAGE,
        RUN_FROM_PLAYER,
        DAMAGE,
        RETURN
    }
}
