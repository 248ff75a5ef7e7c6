/*
 * Contract with a single OnPlace hook, named for a buildable's placement.
 */
namespace _Project.Scripts.Runtime.Building.Buildables
{
    public interface IBuildablePlace
    {
        void OnPlace();
    }
}
