using RenvaVo.WieldableSystem;
using UnityEngine.Events;

namespace RenvaVo
{
    /// <summary>
    /// The character module that holds its wieldables and switches the one in its hands.
    /// </summary>
    public interface IWieldablesController
    {
        /// <summary>
        /// The wieldable in the hands, or being put into or out of them; null for empty hands.
        /// </summary>
        IWieldable ActiveWieldable { get; }

        /// <summary>
        /// True while a switch is running.
        /// </summary>
        bool IsEquipping { get; }

        /// <summary>
        /// Raised when the next wieldable (null for empty hands) is taken, after the previous one is put away.
        /// </summary>
        event UnityAction<IWieldable> WieldableEquipStarted;

        /// <summary>
        /// Adds a wieldable the character can equip and returns it: a spawned copy under the controller when spawn
        /// is set, the given one otherwise; hidden when disable is set.
        /// </summary>
        IWieldable AddWieldable(IWieldable wieldable, bool spawn = true, bool disable = true);

        /// <summary>
        /// Puts the held wieldable away at the holster speed, then equips the given one (null for empty hands) and
        /// calls the callback once it is equipped. Refused while a switch runs, for the wieldable already held and
        /// for one that was not added.
        /// </summary>
        bool TryEquipWieldable(IWieldable wieldable, float holsterSpeed = 1f, UnityAction equipCallback = null);

        /// <summary>
        /// Switches at once, cutting a running switch short: the held wieldable is put away and the given one
        /// equipped in this call.
        /// </summary>
        void ForceEquipWieldable(IWieldable wieldable, float holsterSpeed, UnityAction equipCallback = null);
    }
}
