/*
 * Makes the image ignore clicks on pixels under 0.5 alpha; Unity requires a readable sprite
 * texture for this.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _Project.Scripts.Runtime.GUi.Utilities
{
    public class ButtonAlphaHitTestMinimumThresholdSetter : MonoBehaviour
    {
        [SerializeField] private Image theButton;

        void Start()
        {
            theButton.alphaHitTestMinimumThreshold = 0.5f;
        }
    }
}
