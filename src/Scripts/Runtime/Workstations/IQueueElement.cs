namespace _Project.Scripts.Runtime.Workstations
{
    /// <summary>
    /// A customer standing in a vending machine's queue; told whenever the queue changes.
    /// </summary>
    public interface IQueueElement
    {
        void OnQueueUpdated();
    }
}
