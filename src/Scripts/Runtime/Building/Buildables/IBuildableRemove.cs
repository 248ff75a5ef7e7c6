/*
 * Contract with a single OnRemove hook, named for a buildable's removal.
 */
namespace _Project.Scripts.Runtime.Building.Buildables
{
    public interface IBuildableRemove
    {
        void OnRemove();
    }
}
