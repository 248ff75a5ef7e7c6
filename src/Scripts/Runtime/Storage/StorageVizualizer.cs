/*
 * Shows how full the storage is by activating a share of the serialized views. It follows the
 * first storage container: on each StorageChanged it unhooks the old container and weight
 * restriction, takes the current first container, and listens to its content and max-weight
 * changes when it has a weight restriction. Each change turns TotalWeight divided by MaxWeight
 * into a number of active views.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocatorServices;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Container;
using UnityEngine;

namespace _Project.Scripts.Runtime.Storage
{
    public class StorageVizualizer : MonoBehaviour
    {
        [SerializeField]
        private List<View> visualMeshes;

        private IStorage _storage;
        
        private IItemContainer _container;

        private ContainerWeightRestriction _containerWeight;
        
        private void Awake()
        {
            _storage = ServiceLocator.Get<IStorage>();
            // The subscription is made before the first bind, so containers added later also
            // trigger a rebind.
            _storage.StorageChanged += RebindContainer;
            
            RebindContainer();
        }

        private void RebindContainer()
        {
            // Old handlers are removed first so that repeated rebinds never stack subscriptions.
            if (_containerWeight != null)
            {
                _containerWeight.OnMaxWeightChanged -= OnWeightChanged;
            }

            if (_container != null)
            {
                _container.ContainerChanged -= OnWeightChanged;
            }

            // The null-conditionals let a missing or empty storage fall through to the empty view.
            _container = _storage?.Containers?.FirstOrDefault();

            if (_container == null)
            {
                UpdateView(0);
                return;
            }

            if (_container != null &&
                _container.TryGetContainerRestriction<ContainerWeightRestriction>(out _containerWeight))
            {
                _container.ContainerChanged += OnWeightChanged;
                _containerWeight.OnMaxWeightChanged += OnWeightChanged;

                OnWeightChanged();
            }
            else
            {
                UpdateView(0);
            }
        }

        private void OnWeightChanged()
        {
            float percentage = _containerWeight.TotalWeight / _containerWeight.MaxWeight;
            UpdateView(percentage);
        }

        private void UpdateView(float percentage)
        {
            if (visualMeshes.Count == 0)
                return;

            // With 5 views at 0.5 full, toEnable is RoundToInt(2.5), which is 2 because halves
            // round to even, so views 0 and 1 are shown.
            int toEnable = Mathf.RoundToInt(visualMeshes.Count * percentage);

            // View 0 is shown for any weight above zero, even when toEnable rounds to 0, for
            // example 0.05 with 5 views.
            visualMeshes[0].SetActive(percentage > 0);

            for (int i = 1; i < visualMeshes.Count; i++)
            {
                visualMeshes[i].SetActive(i < toEnable);
            }
        }

        /// <summary>
        /// Removes every handler this component added so that no storage or container event calls
        /// it after destruction.
        /// </summary>
        private void OnDestroy()
        {
            if (_storage != null)
            {
                _storage.StorageChanged -= RebindContainer;
            }

            if (_containerWeight != null)
            {
                _containerWeight.OnMaxWeightChanged -= OnWeightChanged;
            }

            if (_container != null)
            {
                _container.ContainerChanged -= OnWeightChanged;
            }
        }
    }
}
