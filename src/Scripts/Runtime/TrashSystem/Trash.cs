/*
 * A trash item that, one second after being enabled, joins the TrashZone found below it. It is
 * skipped if it is already inside a TrashContainer trigger or has been disabled since. Its
 * reputation cost is a base value from the database scaled by a multiplier. The multiplier is
 * taken from the reputation manager's maximum level, unless a saved value was loaded. Trigger
 * enter and exit keep it registered with the container it is in, and disabling it removes it from
 * its zone.
 */
using System.Linq;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.ReputationSystem;
using RenvaVo;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrashSystem
{
    public class Trash : MonoBehaviour, ISaveableComponent
    {
        public int Size => _trashSize;
        /// <summary>
        /// The result is truncated toward zero. For example, a base of -3 and a multiplier of 2.5
        /// give -7.5, which becomes -7.
        /// </summary>
        public int Reputation => (int)(_reputationIncomeDatabase.TrashReputationData.Reputation * _multiplier);

        // private
        [SerializeField] private ReputationIncomeDatabase _reputationIncomeDatabase;
        [SerializeField][Range(1, 100)] private int _trashSize = 1;
        [SerializeField] private LayerMask _trashZoneMask;

        private const float MaxDistance = 100f;

        private float _multiplier = 1;
        private bool _loaded;
        private TrashZone _trashZone;
        private TrashContainer _trashContainer;

        private bool _isActive;

        private void OnEnable()
        {
            _isActive = true;
            // The one-second delay lets LoadMembers and the container triggers run before the zone
            // registration.
            Invoke(nameof(OnAppear), 1f);
        }

        public void OnAppear()
        {
            // The _isActive check stops a delayed call that lands after OnDisable from registering
            // the trash.
            if (_trashContainer || !_isActive)
                return;

            if (!_loaded)
            {
                // A loaded multiplier is kept. Otherwise, the current maximum reputation level
                // becomes the multiplier, and that value is saved afterwards.
                _multiplier = ServiceLocator.Get<IReputationManager>().GetMaxReputationLevel();
            }

            // Looks up to 100 units straight down on the zone layers, and counts in the first zone hit
            // only, the one it is later removed from.
            var hits = Physics.RaycastAll(transform.position, Vector3.down, MaxDistance, _trashZoneMask);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.TryGetComponent(out TrashZone zone))
                {
                    _trashZone = zone;
                    zone.AddTrash(this);
                    break;
                }
            }
        }

        public void OnDisappear()
        {
            if (_trashZone)
            {
                _trashZone.RemoveTrash(this);
                _trashZone = null;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out TrashContainer container))
            {
                _trashContainer = container;
                container.AddTrash(this);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent(out TrashContainer container))
            {
                _trashContainer = null;
                container.RemoveTrash(this);
            }
        }

        private void OnDisable()
        {
            _isActive = false;
            OnDisappear();
        }

        public void LoadMembers(object[] members)
        {
            if (members == null || !members.Any())
                return;

            _loaded = true;
            // This must run before OnAppear, so that the loaded multiplier is the one counted when
            // the trash joins a zone. members[0] must be a boxed float, because the unboxing cast
            // fails for any other type.
            _multiplier = (float)members[0];
        }

        public object[] SaveMembers()
        {
            return new object[] {_multiplier};
        }
    }
}
