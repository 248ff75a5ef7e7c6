/*
 * Once _Enable is called, fires the Animator's Run trigger and then moves this object forward at
 * _speed units per second every frame; no code shown here stops it.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime
{
    public class RunningHomeless : MonoBehaviour
    {
        [SerializeField] private float _speed = 4;
        private bool _isRunning;

        private static readonly int Run = Animator.StringToHash("Run");

        public void _Enable()
        {
            _isRunning = true;
            GetComponent<Animator>().SetTrigger(Run);
        }

        void Update()
        {
            if (_isRunning)
            {
                transform.position += transform.forward * (_speed * Time.deltaTime);
            }
        }
    }
}
