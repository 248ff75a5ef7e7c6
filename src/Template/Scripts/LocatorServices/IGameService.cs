namespace Template.Scripts.LocatorServices
{
    /// <summary>
    /// Marks a service that ServiceLocator hands out.
    /// </summary>
    public interface IGameService
    {
    }
}
