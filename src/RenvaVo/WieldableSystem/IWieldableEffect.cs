namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// Represents a visual or audio effect of a wieldable.
    /// </summary>
    public interface IWieldableEffect
    {
        /// <summary>
        /// Initializes the <see cref="IWieldableEffect"/> instance with the associated <see cref="IWieldable"/> instance.
        /// </summary>
        void OnInitialized(IWieldable wieldable);

        /// <summary>
        /// Plays the effect.
        /// </summary>
        void PlayEffect();

        /// <summary>
        /// Plays the effect dynamically.
        /// </summary>
        /// <param name="value">The value.</param>
        void PlayEffectDynamically(float value);
    }
}
