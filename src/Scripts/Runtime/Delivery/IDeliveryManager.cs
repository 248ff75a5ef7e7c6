/*
 * Game service that starts a delivery from a DeliveryItem list and reports whether one is active,
 * has arrived, or may start.
 */
using System.Collections.Generic;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Delivery
{
    public interface IDeliveryManager : IGameService
    {
        bool IsActiveDelivery();
        bool IsArrivedAtPlace();
        bool CanStartDelivery();
        void StartDelivery(List<DeliveryItem> deliveryItems);
    }
}
