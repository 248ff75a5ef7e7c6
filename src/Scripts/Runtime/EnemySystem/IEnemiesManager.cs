/*
 * Game service exposing the enemy path, fence-place and graffiti availability, and a graffiti data
 * lookup.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.EnemySystem
{
    public interface IEnemiesManager : IGameService
    {
        bool IsEmptyFencePlaces { get; }
        EnemyPath EnemyPath { get; }
        GraffitiData GetGraffitiData();
        bool IsEmptyGraffiti();
    }
}
