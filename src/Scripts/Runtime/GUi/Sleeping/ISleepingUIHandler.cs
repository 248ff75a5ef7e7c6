/*
 * Game service that enables the sleep UI with an int start callback and a finish callback.
 */
using Template.Scripts.LocatorServices;
using System;

namespace _Project.Scripts.Runtime.GUi.Sleeping
{
  public interface ISleepingUIHandler : IGameService
  {
    void EnableUI(Action<int> onStartSleep, Action onFinishSleep);
    void DisableUI();
  }
}
