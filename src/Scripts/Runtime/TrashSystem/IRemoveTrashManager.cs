using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.TrashSystem
{
    /// <summary>
    /// The paid garbage removal ordered from the office computer.
    /// </summary>
    public interface IRemoveTrashManager : IGameService
    {
        int Price { get; }
        bool CanRemoveTrash();
        void StartRemovingTrash();
    }
}
