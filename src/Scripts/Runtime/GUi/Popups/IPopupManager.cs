/*
 * Game service that shows a popup from a prefab and returns a PopupUI.
 */
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.GUi.Popups
{
    public interface IPopupManager : IGameService
    {
        PopupUI Show(PopupUI prefab);
    }
}
