namespace _Project.Scripts.Runtime.TrafficSystem.RoadPassing
{
    /// <summary>
    /// A gate's state: fully open or closed, or moving toward one of them. A gate starts in the
    /// default value, so Closed comes first.
    /// </summary>
    public enum FenceGateState
    {
        Closed,
        Open,
        Opened,
        Close
    }
}
