/*
 * A scene-level singleton that runs registered callbacks from its Update, FixedUpdate and
 * LateUpdate, so other code needs no Unity update methods of its own. Static Add methods register
 * an action once per list, Remove methods drop it, and every call does nothing while no instance
 * is set. The instance is set in Awake and cleared when it is disabled, destroyed or its scene
 * unloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class UpdateManager : MonoBehaviour
{
    /// <summary>
    /// The live manager; while null, all Add and Remove calls are ignored.
    /// </summary>
    static UpdateManager _instance;

    List<UnityAction> _updateActions;
    List<UnityAction> _fixedUpdateActions;
    List<UnityAction> _lateUpdateActions;

    void Awake()
    {
        // A later manager destroys its own GameObject and keeps the first, so only the earliest
        // awake instance's lists receive actions.
        if (_instance != null && _instance != this)
        {
            if (gameObject)
            {
                Destroy(gameObject);
            }

            return;
        }

        _instance = this;
        _updateActions = new List<UnityAction>();
        _fixedUpdateActions = new List<UnityAction>();
        _lateUpdateActions = new List<UnityAction>();

        // Listening for scene unloads lets the instance clear itself; OnDestroy removes this
        // handler.
        SceneManager.sceneUnloaded += SceneUnloaded;
    }

    void Update()
    {
        // Iterating a copy lets a callback add or remove actions, itself included, without
        // breaking the loop; an action removed mid-loop still runs this frame.
        UnityAction[] persistentCopy = _updateActions.ToArray();

        foreach (var eventDelegate in persistentCopy)
        {
            eventDelegate?.Invoke();
        }
    }

    void FixedUpdate()
    {
        UnityAction[] persistentCopy = _fixedUpdateActions.ToArray();


        foreach (var eventDelegate in persistentCopy)
        {
            eventDelegate?.Invoke();
        }
    }

    void LateUpdate()
    {
        UnityAction[] persistentCopy = _lateUpdateActions.ToArray();


        foreach (var eventDelegate in persistentCopy)
        {
            eventDelegate?.Invoke();
        }
    }

    void OnDisable()
    {
        // Clearing only the reference keeps the lists, so a re-enabled manager still runs its
        // registered actions while Add and Remove no longer reach it.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }

        SceneManager.sceneUnloaded -= SceneUnloaded;
    }

    /// <summary>
    /// Clearing the reference when the manager's own scene unloads makes every Add and Remove call
    /// a no-op until another instance wakes; other scenes unloading leave it in place.
    /// </summary>
    void SceneUnloaded(Scene scene)
    {
        if (_instance == this && scene.Equals(gameObject.scene))
        {
            _instance = null;
        }
    }

    public static void AddUpdate(UnityAction action)
    {
        // Contains makes adding the same delegate twice a no-op, so each action runs at most once
        // per frame.
        if (_instance != null && action != null && !_instance._updateActions.Contains(action))
        {
            _instance._updateActions.Add(action);
        }
    }

    public static void RemoveUpdate(UnityAction action)
    {
        if (_instance != null && action != null && _instance._updateActions.Contains(action))
        {
            _instance._updateActions.Remove(action);
        }
    }

    public static void AddFixedUpdate(UnityAction action)
    {
        if (_instance != null && action != null && !_instance._fixedUpdateActions.Contains(action))
        {
            _instance._fixedUpdateActions.Add(action);
        }
    }

    public static void RemoveFixedUpdate(UnityAction action)
    {
        if (_instance != null && action != null && _instance._fixedUpdateActions.Contains(action))
        {
            _instance._fixedUpdateActions.Remove(action);
        }
    }

    public static void AddLateUpdate(UnityAction action)
    {
        if (_instance != null && action != null && !_instance._lateUpdateActions.Contains(action))
        {
            _instance._lateUpdateActions.Add(action);
        }
    }

    public static void RemoveLateUpdate(UnityAction action)
    {
        if (_instance != null && action != null && _instance._lateUpdateActions.Contains(action))
        {
            _instance._lateUpdateActions.Remove(action);
        }
    }

    /// <summary>
    /// The reference is cleared at once because Destroy only takes effect at the end of the frame.
    /// </summary>
    public static void DestroyInstance()
    {
        if (_instance == null) return;

        Destroy(_instance.gameObject);
        _instance = null;
    }
}
