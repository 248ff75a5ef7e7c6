using UnityEngine;

namespace _Project.Scripts.Utils
{
    public static class  GizmosUtility
    {
        /// <summary>
        /// Draws a line with evenly spaced arrowheads pointing toward endPoint. Example: distance
        /// 3.5, interval 1 gives 3 arrows every 3.5 / 3 ≈ 1.17 units, the last at endPoint. A
        /// distance below the interval gives zero arrows and only the line; the division by zero is
        /// harmless because the loop never runs.
        /// </summary>
        public static void DrawLineWithArrows(Vector3 startPoint, Vector3 endPoint, float arrowSize = 0.25f, float arrowInterval = 1f)
        {
            // Calculate the direction and distance between the points
            Vector3 direction = endPoint - startPoint;
            float distance = direction.magnitude;

            // Calculate the number of arrow interval fitting the distance
            int arrowCount = Mathf.FloorToInt(distance / arrowInterval);

            // Calculate the actual distance per arrow interval to evenly distribute the arrows
            float actualArrowInterval = distance / arrowCount;

            // Draw the original line from x to y
            Gizmos.DrawLine(startPoint, endPoint);

            // Calculate the step between two arrows
            Vector3 arrowStep = direction.normalized * actualArrowInterval;
            Vector3 currentPosition = startPoint;

            // Draw evenly spaced arrows along the line
            for (int i = 0; i < arrowCount; i++)
            {
                // Update the current position for the next arrow
                currentPosition += arrowStep;

                // Calculate the arrow start and end points
                Vector3 arrowStart = currentPosition;
                // Each shaft starts at the step point and is arrowSize long, so the last one
                // reaches arrowSize beyond endPoint.
                Vector3 arrowEnd = currentPosition + arrowStep.normalized * arrowSize;

                // Draw the arrow
                DrawArrow(arrowStart, arrowEnd, arrowSize);
            }
        }

        private static void DrawArrow(Vector3 startPoint, Vector3 endPoint, float arrowSize)
        {
            // Draw the line to the endpoint
            Gizmos.DrawLine(startPoint, endPoint);

            // Calculate the directions of the arrowhead lines
            Vector3 direction = (Quaternion.LookRotation(endPoint - startPoint) * Quaternion.Euler(0,225,0)) * Vector3.forward;
            Vector3 direction2 = (Quaternion.LookRotation(endPoint - startPoint) * Quaternion.Euler(0,135,0)) * Vector3.forward;

            // Draw the arrowhead lines
            Gizmos.DrawLine(endPoint, endPoint + direction * arrowSize);
            Gizmos.DrawLine(endPoint, endPoint + direction2 * arrowSize);

            // Draw the arrowhead lines
            Gizmos.DrawLine(endPoint + direction * arrowSize, endPoint + direction2 * arrowSize);
        }
    }
}
