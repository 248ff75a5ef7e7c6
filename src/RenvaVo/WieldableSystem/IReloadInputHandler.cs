namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Interface for a reload input handler.
    /// </summary>
    public interface IReloadInputHandler
    {
        /// <summary> Determines whether the weapon is reloading. </summary>
        bool IsReloading { get; }

        /// <summary> Gets the reload blocker. </summary>
        ActionBlockHandler ReloadBlocker { get; }

        /// <summary> Called when the weapon starts reloading. </summary>
        void StartReloading();

        /// <summary> Called when the reload is cancelled. </summary>
        void CancelReloading();
    }
}
