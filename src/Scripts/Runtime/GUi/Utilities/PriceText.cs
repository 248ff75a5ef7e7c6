/*
 * Serializable price label that writes the price with a leading dollar sign, colored by whether it
 * can be bought; Set(150, false) shows $150 in the non-purchasable color, red by default.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Utilities
{
    [Serializable]
    public class PriceText
    {
        [SerializeField] private TextMeshProUGUI _priceText;
        
        [SerializeField] private Color _purchasableColor = Color.green;
        [SerializeField] private Color _nonPurchasableColor = Color.red;

        public void Set(int price, bool isPurchasable)
        {
            _priceText.color = isPurchasable 
                ? _purchasableColor 
                : _nonPurchasableColor;
            
            _priceText.text = "$" + price.ToString();
        }
    }
}
