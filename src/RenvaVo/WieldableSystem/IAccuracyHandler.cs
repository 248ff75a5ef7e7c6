namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Defines a handler for computing the accuracy modifier.
    /// </summary>
    public interface IAccuracyHandler
    {
        /// <summary>
        /// Retrieves the accuracy modifier.
        /// </summary>
        /// <returns>The accuracy modifier.</returns>
        float GetAccuracyMod();
    }
}
