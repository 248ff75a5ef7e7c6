/*
 * Game service reporting a security percentage and an enemy apparition rate, with a settable
 * change callback.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public interface ISecuritySystem : IGameService
    {
        public System.Action OnChangeSecurityPercentage { get; set; }
        float GetEnemyApparitionRate();
        float GetSecurityPercentage();
    }
}
