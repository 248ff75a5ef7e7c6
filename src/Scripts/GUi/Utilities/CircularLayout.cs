/*
 * Spreads every child of this transform evenly on a fixed-radius circle in local XY, at Start or
 * on any later call.
 */
using UnityEngine;

namespace _Project.Scripts.GUi.Utilities
{
    public class CircularLayout : MonoBehaviour
    {
        private const float Radius = 200f; // Adjust the radius as needed

        private void Start()
        {
            ArrangeItemsInCircle();
        }

        public void ArrangeItemsInCircle()
        {
            int childCount = transform.childCount;
            float angleIncrement = 360f / childCount;

            for (int i = 0; i < childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Offsetting by 90 degrees puts the first child straight above the centre; four
                // children land at 90, 180, 270 and 360 degrees.
                float angle = 90 + (angleIncrement * i);
                float x = Radius * Mathf.Cos(Mathf.Deg2Rad * angle);
                float y = Radius * Mathf.Sin(Mathf.Deg2Rad * angle);
                child.localPosition = new Vector3(x, y, 0);
            }
        }
    }
}
