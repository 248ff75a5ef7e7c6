using _Project.Scripts.Runtime.Employee.States;
using _Project.Scripts.Runtime.LocatorServices;
using _Project.Scripts.Runtime.TrashSystem;

namespace _Project.Scripts.Runtime.Employee.CleanerSystem
{
    /// <summary>
    /// Base for cleaner states; Target is kept in the shared data so the waiting state can choose
    /// the trash and the moving state can walk to it.
    /// </summary>
    public abstract class CleanerState : WorkerState
    {
        protected CleanerStatesData StatesData { get; private set; }
        protected IGlobalTrashManager TrashManager { get; private set; }
        protected Trash Target
        {
            get => StatesData.Target;
            set => StatesData.Target = value;
        }

        protected override void Awake()
        {
            base.Awake();
            // Resolved once in Awake, so the trash manager service has to be registered before any
            // cleaner is instantiated.
            TrashManager = ServiceLocator.Get<IGlobalTrashManager>();
        }

        public void SetCleanerStateData(CleanerStatesData data)
        {
            StatesData = data;
        }
    }
}
