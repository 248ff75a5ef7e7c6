namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Defines a handler for the charge behavior of an weapon.
    /// </summary>
    public interface IChargeHandler 
    {
        /// <summary>
        /// Retrieves the normalized charge of the wieldable logic.
        /// </summary>
        /// <returns>The normalized charge value [0; 1].</returns>
        float GetNormalizedCharge();
    }
}
