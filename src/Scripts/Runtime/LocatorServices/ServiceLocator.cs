/*
 * Shared for the whole run: Register and Get both add to one list, Register and scene loads set
 * the alive flag, and scene unloads clear both.
 */
using System.Collections.Generic;
using Template.Scripts.LocatorServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Project.Scripts.Runtime.LocatorServices
{
    /// <summary>
    /// Hands out services by interface: a registered service that is a T, else the live scene
    /// component that is a T, remembered once found. Cleared when the scene unloads.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly List<IGameService> _services = new List<IGameService>();
        private static bool _alive = true;

        static ServiceLocator()
        {
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public static void Register<T>(T service) where T : IGameService
        {
            _alive = true;
            // List equality, so the same instance registered twice is kept once.
            if (!_services.Contains(service))
            {
                _services.Add(service);
            }
        }

        public static T Get<T>() where T : IGameService
        {
            foreach (IGameService service in _services)
            {
                // List order decides: the first live match wins when several services are a T.
                if (service is T found && IsLive(service))
                {
                    return found;
                }
            }

            T sceneService = default;
            // Inactive objects are searched too; an active match stops the search, else the last
            // inactive match is kept, so inactive A then active B gives B.
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>(true))
            {
                if (behaviour is T candidate)
                {
                    sceneService = candidate;
                    if (behaviour.gameObject.activeInHierarchy)
                    {
                        break;
                    }
                }
            }

            // With no match, default is returned and nothing is cached, so the next call searches
            // the scene again.
            if (sceneService != null)
            {
                _services.Add(sceneService);
            }

            return sceneService;
        }

        public static bool ExistInstance()
        {
            return _alive;
        }

        private static bool IsLive(IGameService service)
        {
            // Plain services always count as live; a Unity object counts only until it is
            // destroyed.
            return !(service is Object unityObject) || unityObject;
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            _alive = true;
        }

        private static void OnSceneUnloaded(Scene scene)
        {
            _alive = false;
            _services.Clear();
        }
    }
}
