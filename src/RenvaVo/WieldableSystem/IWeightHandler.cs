namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Interface for wieldables that support weight.
    /// </summary>
    public interface IWeightHandler 
    {
        /// <summary>
        /// Getter only, so callers cannot set the weight through this interface.
        /// </summary>
        float Weight { get; }
    }
}
