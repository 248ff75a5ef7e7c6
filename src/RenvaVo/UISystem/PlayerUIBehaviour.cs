/*
 * Ties a UI behaviour to the current local player. Initialize runs once, from Awake or Start
 * depending on GetInitMode, subscribes to the static LocalPlayerChanged event and handles the
 * current local player at once. Each later change detaches from the old player with OnDetachment
 * before attaching to the new one with OnAttachment. Player is null whenever no player is
 * attached.
 */
using UnityEngine;

namespace RenvaVo.UISystem
{
    /// <summary>
    /// A UI element bound to the local player. It attaches in Awake or Start (see GetInitMode), or as soon
    /// as a local player appears, and detaches when the player changes or the element is destroyed.
    /// </summary>
    public abstract class PlayerUIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Guards Initialize against running twice, and lets OnDestroy skip unsubscribing when it
        /// never subscribed.
        /// </summary>
        private bool _initialized;

        protected Player Player { get; private set; }

        protected virtual InitMode GetInitMode() => InitMode.Start;

        protected virtual void OnAttachment()
        {
        }

        protected virtual void OnDetachment()
        {
        }

        /// <summary>
        /// These helpers dereference Player, so they are only usable while a player is attached.
        /// </summary>
        protected T GetModule<T>()
        {
            return Player.GetModule<T>();
        }

        protected void GetModule<T>(out T module)
        {
            module = Player.GetModule<T>();
        }

        protected bool TryGetModule<T>(out T module)
        {
            return Player.TryGetModule(out module);
        }

        private void Awake()
        {
            if (GetInitMode() == InitMode.Awake)
            {
                Initialize();
            }
        }

        private void Start()
        {
            if (GetInitMode() == InitMode.Start)
            {
                Initialize();
            }
        }

        private void OnDestroy()
        {
            if (!_initialized)
            {
                return;
            }

            RenvaVo.Player.LocalPlayerChanged -= OnLocalPlayerChanged;
            if (Player != null)
            {
                Detach();
            }
        }

        private void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            RenvaVo.Player.LocalPlayerChanged += OnLocalPlayerChanged;
            // Handles a local player that already exists at initialization. If there is none, the
            // behaviour waits for the event.
            OnLocalPlayerChanged(RenvaVo.Player.LocalPlayer);
        }

        private void OnLocalPlayerChanged(Player player)
        {
            // Unity's overloaded == makes a destroyed component equal null, so a handler still
            // registered after destruction removes itself here.
            if (this == null)
            {
                RenvaVo.Player.LocalPlayerChanged -= OnLocalPlayerChanged;
                return;
            }

            // The same player again changes nothing.
            if (ReferenceEquals(player, Player))
            {
                return;
            }

            // ReferenceEquals is used so that a player object Unity has destroyed but this still
            // references still gets detached.
            if (!ReferenceEquals(Player, null))
            {
                Detach();
            }

            // A null new player leaves the behaviour detached with Player null.
            if (player != null)
            {
                Player = player;
                OnAttachment();
            }
        }

        private void Detach()
        {
            // OnDetachment runs while Player is still set, so subclasses can unhook from it.
            OnDetachment();
            Player = null;
        }
    }
}
