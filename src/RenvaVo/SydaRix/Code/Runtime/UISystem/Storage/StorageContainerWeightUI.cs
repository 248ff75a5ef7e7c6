/*
 * Binds a text label to one container's weight restriction. AttachContainer first drops the
 * previous subscriptions, then listens to both container changes and maximum-weight changes. Each
 * of these recalculates the weight and rewrites the text. Detach runs on reattach and on destroy,
 * so no handler stays on an old container.
 */
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using TMPro;
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Storage
{
    /// <summary>
    /// Shows a container's carried weight against its weight limit, e.g. "12/50 KG", and follows its changes.
    /// A container without a weight restriction shows nothing.
    /// </summary>
    public class StorageContainerWeightUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _weightText;

        private IItemContainer _container;
        private ContainerWeightRestriction _weightRestriction;

        public void AttachContainer(IItemContainer container)
        {
            Detach();

            _container = container;
            // With no container or no weight restriction, the label is cleared and nothing is
            // subscribed, so Refresh is never called for it.
            if (_container == null || !_container.TryGetContainerRestriction(out _weightRestriction))
            {
                _weightText.text = string.Empty;
                return;
            }

            _container.ContainerChanged += Refresh;
            _weightRestriction.OnMaxWeightChanged += Refresh;
            Refresh();
        }

        private void Refresh()
        {
            // The weight is recalculated before it is shown, so the text matches the container's
            // current contents.
            _weightRestriction.RecalculateWeight();
            // The format "0.#" drops a zero decimal, so 12 and 50 show as "12/50 KG" and 7.5 shows
            // as "7.5".
            _weightText.text = $"{_weightRestriction.TotalWeight:0.#}/{_weightRestriction.MaxWeight:0.#} KG";
        }

        private void Detach()
        {
            if (_container != null)
            {
                _container.ContainerChanged -= Refresh;
            }

            if (_weightRestriction != null)
            {
                _weightRestriction.OnMaxWeightChanged -= Refresh;
            }

            _container = null;
            _weightRestriction = null;
        }

        private void OnDestroy()
        {
            Detach();
        }
    }
}
