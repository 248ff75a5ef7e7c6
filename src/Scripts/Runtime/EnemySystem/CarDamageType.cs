/*
 * Two kinds of car damage: wheel damage and door damage.
 */
namespace _Project.Scripts.Runtime.EnemySystem
{
  public enum CarDamageType
  {
    WheelDamage,
    DoorDamage
  }
}
