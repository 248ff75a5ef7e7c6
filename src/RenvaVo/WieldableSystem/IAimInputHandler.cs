namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Interface for an aim input handler.
    /// </summary>
    public interface IAimInputHandler 
    {
        /// <summary> Determines whether the character is aiming. </summary>
        bool IsAiming { get; }

        /// <summary> Gets the aim blocker. </summary>
        ActionBlockHandler AimBlocker { get; }

        /// <summary> Called when the weapon starts aiming. </summary>
        void StartAiming();

        /// <summary> Called when the weapon stops aiming. </summary>
        void EndAiming();
    }
}
