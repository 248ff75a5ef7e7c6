namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Defines a handler for use phases.
    /// </summary>
    public interface IUseInputHandler
    {
        /// <summary> The blocker for the use action. </summary>
        ActionBlockHandler UseBlocker { get; }

        /// <summary>
        /// Attempts to use the weapon based on the specified use phase.
        /// </summary>
        void Use(UsePhase usePhase);
    }
}
