/*
 * Reputation row that shows an integer and hides itself when that integer is zero; the text is
 * updated either way.
 */
namespace _Project.Scripts.Runtime.GUi.Reputation
{
    using _Project.Scripts.Runtime.GUi.Utilities;
    using TMPro;
    using UnityEngine;

    public class ReputationElementUI : View
    {
        [SerializeField] private TextMeshProUGUI _amount;

        public void Set(int amount)
        {
            SetActive(amount != 0);
            _amount.text = amount.ToString();
        }
    }
}
