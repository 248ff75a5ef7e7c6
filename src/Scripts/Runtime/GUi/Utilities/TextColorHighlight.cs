/*
 * Swaps a text's color between a highlight color and the color it had at Awake. Awake must run
 * before SetHighlighted, since it caches the text component and its default color.
 */
using TMPro;
using UnityEngine;

namespace _Project.Scripts.Runtime.GUi.Utilities
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class TextColorHighlight : MonoBehaviour
    {
        [SerializeField] private Color highLightColor;

        private Color _defaultColor;
        private TextMeshProUGUI _text;
        
        private void Awake()
        {
            _text = GetComponent<TextMeshProUGUI>();
            _defaultColor = _text.color;

        }

        public void SetHighlighted(bool value)
        {
            _text.color = value ? 
                highLightColor : _defaultColor;
        }
    }
}
