/*
 * Spins this object around the world Y axis every frame. A coroutine walks the event list once,
 * switching groups of GameObjects off and on at a fixed interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites {

  public class CameraRotationHandler : MonoBehaviour {
    [SerializeField]  private float _speed;
    [SerializeField]  private float _secondsInterval = 2f;

    [SerializeField] private List<CameraRotationEvents> _events = new List<CameraRotationEvents>();

    private Vector3 _currentRotation;

    private void Start() {
      // Only the yaw is copied, so x and z stay zero and any starting pitch or roll is dropped on
      // the first Update.
      _currentRotation.y = transform.eulerAngles.y;
      StartCoroutine(ActionsRoutine());
    }
    void Update() {
      // Speed is in degrees per second, so a speed of 30 adds 60 degrees of yaw over 2 seconds.
      _currentRotation += Vector3.up * _speed * Time.deltaTime;
      transform.eulerAngles = _currentRotation;
    }

    private IEnumerator ActionsRoutine() {
      for ( int count = 0; count < _events.Count; count++ ) {
        // The wait comes before each event. With three events and a 2-second interval, they fire
        // at 2, 4 and 6 seconds, then the routine ends.
        yield return new WaitForSeconds(_secondsInterval);
        // Objects are closed before others are opened, so an object listed in both ends up active.
        _events[count].CloseObjects.ForEach(x => x.SetActive(false));
        _events[count].OpenObjects.ForEach(x => x.SetActive(true));
      }

    }

    [System.Serializable]
    public struct CameraRotationEvents {
      public List<GameObject> OpenObjects;
      public List<GameObject> CloseObjects;
    }
  }
}
