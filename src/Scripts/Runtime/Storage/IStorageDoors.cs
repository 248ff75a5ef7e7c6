/*
 * Storage doors found through the service locator: open state, lock and unlock.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.Storage
{
    public interface IStorageDoors : IGameService
    {
        bool IsOpened { get; }
        void Lock();
        void Unlock();
    }
}
