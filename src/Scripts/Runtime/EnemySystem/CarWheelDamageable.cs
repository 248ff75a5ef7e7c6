/*
 * Marks a car wheel object as a View with no behaviour of its own.
 */
using _Project.Scripts.Runtime.GUi.Utilities;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public class CarWheelDamageable : View
    {
    }
}
