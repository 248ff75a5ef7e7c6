namespace _Project.Scripts.Runtime.Storage
{
    /// <summary>
    /// Marks the interactable that opens the storage view.
    /// </summary>
    public interface IStoragePlace
    {
    }
}
